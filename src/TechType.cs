/// <summary>
/// The kinds of war pod tech; each has its own tiers in TechDataManager.
/// </summary>
public enum TechType
{
    PLASMA,
}
