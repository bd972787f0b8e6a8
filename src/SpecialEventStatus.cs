/// <summary>
/// State of the special event, read from title data by SpecialEventManager.
/// </summary>
public enum SpecialEventStatus
{
    Active,
    Inactive,
    Outdated,
    PostGame
}
