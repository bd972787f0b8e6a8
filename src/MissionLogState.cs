/// <summary>
/// Mission log entry tones; NULL is an enum member with value 3, not a null reference.
/// </summary>
public enum MissionLogState
{
    POSITIVE,
    NEGATIVE,
    SPECIAL,
    NULL
}
