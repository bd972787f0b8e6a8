/// <summary>
/// The super attack a character holds; each name but NONE is a prefab of the "Attacks" pool.
/// Saved by integer, so append new supers at the end.
/// </summary>
[System.Serializable]
public enum SuperAttack
{
    NONE,
    BARRAGE,
    NUKE,
    CYBERNETICS,
    REPAIR,
    OVERCHARGE
}
