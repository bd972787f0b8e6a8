/// <summary>
/// The colour theme of a generic prompt; the prompt shows the theme object named after it.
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
