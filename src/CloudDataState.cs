/// <summary>
/// Cloud data states, from Neutral (0) through Done (4) or Failed (5).
/// </summary>
public enum CloudDataState
{
    Neutral,
    Offline,
    Downloading,
    Resolving,
    Done,
    Failed,
}
