/// <summary>
/// Interaction modes: examine, assign to a mission, or remove.
/// </summary>
public enum InteractMode
{
    EXAMINE,
    ASSIGN_MISSION,
    REMOVE
}
