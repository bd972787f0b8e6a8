/// <summary>
/// Serializable block colours, numbered RedBlock (0) through PurpleBlock (4).
/// </summary>
[System.Serializable]
public enum ColorBlockType
{
    RedBlock,
    BlueBlock,
    GreenBlock,
    YellowBlock,
    PurpleBlock
}
