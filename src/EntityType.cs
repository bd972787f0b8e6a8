/// <summary>
/// Serializable entity side: PUFF (0) or ENEMY (1).
/// </summary>
[System.Serializable]
public enum EntityType
{
    PUFF,
    ENEMY
}
