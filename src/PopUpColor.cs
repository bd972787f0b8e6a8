/// <summary>
/// The colour theme of a generic prompt.
/// </summary>
public enum PopUpColor
{
    RED,
    TEAL,
    BLUE,
    VIOLET,
    PURPLE,
    GREEN,
    PINK
}
