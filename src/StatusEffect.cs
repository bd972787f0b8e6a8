/// <summary>
/// The effects CombatCharacter handles. Saved by integer, so append new effects at the end.
/// </summary>
[System.Serializable]
public enum StatusEffect
{
    STASIS,
    DECAY,
    HACK,
    PANIC,
    SHIELD,
    ATTACK_UP,
    ATTACK_DOWN,
    DEFENSE_UP,
    DEFENSE_DOWN,
    BURN_RESIST_UP,
    BURN_RESIST_DOWN,
    CRYO_RESIST_UP,
    CRYO_RESIST_DOWN,
    SHOCK_RESIST_UP,
    SHOCK_RESIST_DOWN,
    ACID_RESIST_UP,
    ACID_RESIST_DOWN
}
