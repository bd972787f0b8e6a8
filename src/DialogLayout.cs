/// <summary>
/// Dialog placements: threaded, top, middle, bottom or hidden.
/// </summary>
public enum DialogLayout
{
    Threaded,
    Top,
    Mid,
    Bottom,
    Hidden
}
