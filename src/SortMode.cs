/// <summary>
/// Enumerates the sort keys, LEVEL through RARITY, numbered zero to ten.
/// </summary>
public enum SortMode
{
    LEVEL,
    RANK,
    POWER,
    HP,
    COLOR,
    COMBAT,
    INTEL,
    SUPPORT,
    MEDIC,
    QUANTITY,
    RARITY
}
