/*
 * Serializable negative status effects, from ATTACK_DOWN (0) through PANIC (5).
 */
using System;

[Serializable]
public enum NegativeStatusEffect
{
    ATTACK_DOWN,
    DEFENSE_DOWN,
    STASIS,
    HACK,
    DECAY,
    PANIC,
}
