/// <summary>
/// Dialog menu events; None is 0, the value a default-initialised field holds.
/// </summary>
public enum DialogMenuEvent
{
    None,
    Show,
    Hide
}
