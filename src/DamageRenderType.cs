/// <summary>
/// How a damage number is drawn: its DamageRenderer prefix and colour.
/// </summary>
public enum DamageRenderType
{
    NORMAL,
    EFFECTIVE,
    MAXED,
    WARNING,
    HEAL,
    CRITICAL,
    ENERGYBOOST,
    ENERGYDRAIN
}
