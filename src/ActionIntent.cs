/// <summary>
/// Action kinds an entity can intend, numbered 0 (ATTACK) to 9 (DECAY) in declaration order.
/// </summary>
public enum ActionIntent
{
    ATTACK,
    HEAL,
    ENERGYBOOST,
    ENERGYDRAIN,
    SPLASHDAMAGE,
    NONE,
    SHIELD,
    BOOM,
    SUPERDAMAGE,
    DECAY,
}
