/// <summary>
/// Speech bubble effect options: Normal (0), Wobbly (1) or Chromatic (2).
/// </summary>
public enum BubbleEffect
{
    Normal,
    Wobbly,
    Chromatic
}
