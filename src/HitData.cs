using System.Collections.Generic;

/// <summary>
/// One hit as CombatCharacter.TakeHit resolves it: the raw value, what it means (ActionIntent),
/// the attacker's colour, its elemental bonuses and the status effects it applies or removes.
/// </summary>
public class HitData
{
    public int hitValue;
    public ActionIntent actionIntent;
    public ColorType colorType;
    public int burnBonus;
    public int cryoBonus;
    public int shockBonus;
    public int acidBonus;
    public List<StatusEffect> applyStates;
    public List<StatusEffect> nullifyStates;
    public bool isSureHit;          // lands its states unless the target is immune
    public bool scalableDamage;     // counts toward the falloff after ten hits in a round
    public bool reportTotalDamage;  // adds to TotalDamageManager
}
