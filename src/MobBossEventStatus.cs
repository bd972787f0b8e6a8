/// <summary>
/// Mob boss event status, with the same four members as DominationStatus, numbered 0 to 3.
/// </summary>
public enum MobBossEventStatus
{
    Active,
    Inactive,
    Outdated,
    PostGame
}
