/// <summary>
/// Which hero stat value to preview: minimum, maximum or current.
/// </summary>
public enum HeroStatPreview
{
    Min,
    Max,
    Current,
}
