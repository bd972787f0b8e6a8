/// <summary>
/// Hero assignment state: free, in the team, or on a mission.
/// </summary>
public enum HeroStatus
{
    FREE,
    TEAM,
    MISSION
}
