/*
 * Declares left or right dialog orientation and a style struct that bundles the speaker, portrait,
 * text look, bubble effect and orientation.
 */
using UnityEngine;

public enum DialogOrientation
{
    Left,
    Right
}

public struct DialogStyle
{
    public string speakerName;
    public ColorType tagColor;

    public Sprite portrait;
    public Color textColor;
    public int textSize;
    public TextEffect textEffect;
    public BubbleEffect bubbleEffect;
    public DialogOrientation dialogOrientation;
}
