/// <summary>
/// Kind of requirement that applies: hex coins, medals or loot, numbered 0 to 2.
/// </summary>
public enum ArtifactRequirementType
{
    HEXCOIN,
    MEDAL,
    LOOT
}
