/// <summary>
/// Card kind that tells basic from special; BASIC is the default value 0.
/// </summary>
public enum EnigmaCardType
{
    BASIC,
    SPECIAL
}
