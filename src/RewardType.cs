/// <summary>
/// Saved by integer in rewards and packets, so append new types at the end.
/// </summary>
[System.Serializable]
public enum RewardType
{
    COIN,
    CRYSTAL,
    EXP,
    HERO,
    LOOT,
    TECH,
    STAMINA,
    MAX_STAMINA,
    MISSION
}
