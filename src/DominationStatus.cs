/// <summary>
/// Domination status values: Active, Inactive, Outdated and PostGame, numbered 0 to 3.
/// </summary>
public enum DominationStatus
{
    Active,
    Inactive,
    Outdated,
    PostGame
}
