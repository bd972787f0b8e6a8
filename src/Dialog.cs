/// <summary>
/// One line of a dialog as read from DialogJSON: who speaks and what is said.
/// </summary>
[System.Serializable]
public class Dialog
{
    public string speaker;
    public string text;
}
