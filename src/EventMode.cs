/// <summary>
/// Event mode selector: None (0), HiddenStuff (1) and FortuneWheel (2).
/// </summary>
public enum EventMode
{
    None,
    HiddenStuff,
    FortuneWheel,
}
