/// <summary>
/// Dialog interaction modes, from Panel (0) through the masking modes, MaskSpot and MaskScreen.
/// </summary>
public enum DialogInteractionMode
{
    Panel,
    Dimmed,
    Clear,
    Free,
    MaskSpot,
    MaskScreen
}
