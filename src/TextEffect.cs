/// <summary>
/// Normal is value zero, so an unset TextEffect field reads as Normal.
/// </summary>
public enum TextEffect
{
    Normal,
    Shaky,
    Wavy
}
