/// <summary>
/// Line modes, numbered Short (0), Long (1) and Ricochet (2).
/// </summary>
public enum LineMode
{
    Short,

    Long,

    Ricochet, 
}
