/// <summary>
/// What a grid object is to the rules: a horcrux-guarded barrier, a player's war pod, an enemy or
/// a block. Saved by integer.
/// </summary>
[System.Serializable]
public enum BlockType
{
    BARRIER,
    WARPOD,
    ENEMY,
    BLOCK
}
