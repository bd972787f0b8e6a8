/// <summary>
/// One line of a dialog as read from DialogJSON: who speaks, what is said and how it is shown.
/// </summary>
[System.Serializable]
public class Dialog
{
    public string speaker;
    public string text;
    public DialogLayout layout;
    public DialogInteractionMode interactionMode;
    public TextEffect textEffect;
    public BubbleEffect bubbleEffect;
    public DialogEndAction endAction;
}
