/// <summary>
/// Arrays (chest rewards, rarity cards, hero card pools) are indexed by this value, so the order
/// COMMON, RARE, EPIC, LEGENDARY is fixed.
/// </summary>
[System.Serializable]
public enum Rarity
{
    COMMON,
    RARE,
    EPIC,
    LEGENDARY
}
