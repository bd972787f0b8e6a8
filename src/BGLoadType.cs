/// <summary>
/// Where a background comes from: news backgrounds (0) or a resource path (1).
/// </summary>
public enum BGLoadType
{
    NewsBackgrounds,
    ResourcePath
}
