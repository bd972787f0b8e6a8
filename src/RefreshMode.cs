/// <summary>
/// How much of a hero list a refresh redraws.
/// </summary>
public enum RefreshMode
{
    ALL
}
