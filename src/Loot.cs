/// <summary>
/// Each name but None is also the loot's sprite name. Saved by integer, so append new loot at the
/// end.
/// </summary>
[System.Serializable]
public enum Loot
{
    None,
    Medal,
    StickyStuff,
    ScrapMetal,
    PowerCell,
    Circuitry,
    PlasmaOrb
}
