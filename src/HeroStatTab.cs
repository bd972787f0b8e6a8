/// <summary>
/// Hero stat view tabs: Profile (0) or Stats (1).
/// </summary>
public enum HeroStatTab
{
    Profile,
    Stats
}
