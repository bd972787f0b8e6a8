/// <summary>
/// Mission states; INACTIVE is 0, so a default-initialised value reads as inactive.
/// </summary>
public enum MissionState
{
    INACTIVE,
    ACTIVE,
    COMPLETE,
    LOCKED
}
