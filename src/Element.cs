/// <summary>
/// Serializable elemental types; STANDARD is 0, the value an unset field holds.
/// </summary>
[System.Serializable]
public enum Element
{
    STANDARD,
    BURN,
    CRYO,
    SHOCK,
    ACID
}
