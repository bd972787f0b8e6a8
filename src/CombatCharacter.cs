/*
 * Holds a combat unit's live stats, status effects and turn bookkeeping, and turns incoming
 * HitData into changes to health, energy or shield. TakeHit runs a fixed pipeline: color and
 * defense modifiers, elemental bonuses reduced by resists, status application and removal, a sign
 * set by intent, then hit scaling, shield absorption, the dominance cap and the HP change, ending
 * with popups and Destroy at zero HP. characterData supplies base values, while combatData is the
 * mutable copy that hits change. Actions are counted per turn, and when DeductActionCount brings
 * the count to zero it ticks every status timer once and ends the turn through CombatManager. All
 * effects, text popups and attacks are spawned from PathologicalGames pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class CombatCharacter : CombatObject
{
    [Header("Combat Character")]
    public Animator anim;
    /// <summary>
    /// Base stats: TakeHit reads its colorType and defense, GetMaxHP reads its hp and SuperAttack
    /// reads its super; nothing in this class writes to it.
    /// </summary>
    protected Character characterData;
    /// <summary>
    /// Live stats changed during combat: hits lower hp, shield power and energy are stored here,
    /// and resists, power and shots are read from it.
    /// </summary>
    public Character combatData;
    public Transform root;
    public Transform center;               // the center of the object bounding box
    public Transform attachmentRoot;    // for attachment rotation
    public CharacterFlasher flasher;
    public CharacterDimmer dimmer;      // dims character with powerdown or updown status
    [Header("Effects")]
    public Transform attack;
    public List<Transform> attackSpawnPoints;
    public Shield shield;               // for shield effect, if applicable
    public ExplosionSize deathExplosionSize;

    protected bool hasInitialized;

    /// <summary>
    /// SetStatusEffect ignores an effect that is already present, so each effect appears at most
    /// once and a single Remove clears it.
    /// </summary>
    protected List<StatusEffect> activeStatusEffects = new List<StatusEffect>();
    StatusEffectRenderer statusEffectRenderer;  // renders a status effect model around the character

    public int turnCount = 1;        // the combat turn count
    protected int actionCount;
    /// <summary>
    /// Each counter holds how many ProcessStatusEffects passes its effect has left; Init methods
    /// set it and Process methods count it down and remove the effect at the end. The up and down
    /// variants of one stat share a counter.
    /// </summary>
    protected int stasisCounter;
    protected int decayCounter;
    protected int overloadCounter;
    protected int panicCounter;
    protected int defenseModCounter;
    protected int attackModCounter;
    protected int burnModCounter;
    protected int cryoModCounter;
    protected int shockModCounter;
    protected int acidModCounter;

    protected int hitsReceived;         // counts the number of times this object has been hit (for scalable damage only)

    /// <summary>
    /// When set, Despawn unhooks horcruxes, and a BARRIER hit is cut to one point while
    /// HorcruxManager reports horcruxes.
    /// </summary>
    public bool hookToHorcrux; // determines whether this object hooks to horcrux

    public virtual void InitializeStats(Character _warPodData, int _level) { }

    public virtual void SetHandicap() {}

    /// <summary>
    /// Statuses from hitData are applied after the defense multiplier is read but before the shield
    /// check. A new DEFENSE_UP or DEFENSE_DOWN therefore counts only from the next hit, while a new
    /// SHIELD already absorbs this one.
    /// </summary>
    public virtual void TakeHit(HitData hitData)
    {
        int hitValue = hitData.hitValue;    // initial calculation with attacker damage
        // true if hit by mods done via BOOM or ATTACK action
        bool isModHit = false;

        // Only these three intents count as harmful mod hits; BOOM, DECAY and all others skip the
        // color, defense and elemental steps.
        if (hitData.actionIntent == ActionIntent.ATTACK || hitData.actionIntent == ActionIntent.SUPERDAMAGE || hitData.actionIntent == ActionIntent.SPLASHDAMAGE)
        {
            isModHit = true;
        }

        DamageRenderType damageRenderType = DamageRenderType.NORMAL;

        // process effective damage here
        if (isModHit && characterData.colorType == hitData.colorType && !CompareTag("Player"))
        {
            // The same-color bonus applies only to targets not tagged Player: a hit of 20 becomes
            // ceil(26.0) = 26 and is rendered as EFFECTIVE.
            hitValue = Mathf.CeilToInt(hitValue * 1.3f);
            damageRenderType = DamageRenderType.EFFECTIVE;
        }

        float defenseModMultiplier = 1f;

        // Because this is an else-if, DEFENSE_DOWN wins when both effects are active.
        if (HasStatusEffect(StatusEffect.DEFENSE_DOWN))
        {
            defenseModMultiplier = 0.5f;
        }
        else if (HasStatusEffect(StatusEffect.DEFENSE_UP))
        {
            defenseModMultiplier = 1.5f;
        }
        
        // apply defense modifier only when receiving harm
        if (isModHit)
        {
            // Example: defense 10 with DEFENSE_DOWN gives round(5) = 5, so a hit of 26 becomes 21;
            // a hit at or below the defense still deals 1.
            int netDefense = Mathf.RoundToInt(characterData.defense * defenseModMultiplier);
            hitValue -= netDefense;

            if (hitValue <= 0)
            {
                hitValue = 1;
            }
        }

        int extraBurnDamage = 0;
        int extraCryoDamage = 0;
        int extraShockDamage = 0;
        int extraAcidDamage = 0;

        if (isModHit)
        {
            if (hitData.burnBonus > 0)
            {
                // Resist acts as a percentage. A bonus of 10 at resist 30 adds floor(7.0) = 7, and
                // resist 100 adds 0. Above 100 the extra is negative, which lowers the hit and
                // also hides the bonus icon further down.
                extraBurnDamage = Mathf.FloorToInt(hitData.burnBonus * (1f - (GetNetBurnResist() / 100f)));
            }

            if (hitData.cryoBonus > 0)
            {
                extraCryoDamage = Mathf.FloorToInt(hitData.cryoBonus * (1f - (GetNetCryoResist() / 100f)));
            }
            
            if (hitData.shockBonus > 0)
            {
                extraShockDamage = Mathf.FloorToInt(hitData.shockBonus * (1f - (GetNetShockResist() / 100f)));
            }

            if (hitData.acidBonus > 0)
            {
                extraAcidDamage = Mathf.FloorToInt(hitData.acidBonus * (1f - (GetNetAcidResist() / 100f)));
            }

            hitValue = hitValue + extraBurnDamage + extraCryoDamage + extraShockDamage + extraAcidDamage;
        }

        // apply status effects if applicable
        if (hitData.applyStates != null)
        {
            if(hitData.applyStates.Count > 0)
            {
                // Each state goes through SetStatusEffect, where it can be resisted unless
                // isSureHit is set.
                for(int i = 0; i < hitData.applyStates.Count; i++)
                {
                    SetStatusEffect(hitData.applyStates[i], hitData.isSureHit);
                }
            }
        }
        // generally nullify a state that's already there
        if (hitData.nullifyStates != null)
        {
            if (hitData.nullifyStates.Count > 0)
            {
                for (int i = 0; i < hitData.nullifyStates.Count; i++)
                {
                    // Nullifying an effect that is not present does nothing.
                    RemoveStatusEffect(hitData.nullifyStates[i]);
                }
            }
        }

        // interpret absolute values according to ActionIntent
        switch (hitData.actionIntent)
        {
            // From here hitValue is signed: positive values are gains and negative values are
            // losses, whatever sign hitData carried.
            case ActionIntent.HEAL: hitValue = Mathf.Abs(hitValue); break;  // receive Health value           
            case ActionIntent.SHIELD: hitValue = Mathf.Abs(hitValue); break;    // receive Shield value
            case ActionIntent.ENERGYBOOST: hitValue = Mathf.Abs(hitValue); break; // receive Energy value
            case ActionIntent.ENERGYDRAIN: hitValue = Mathf.Abs(hitValue) * -1; break; // take away Energy value (negative)      
            default: hitValue = Mathf.Abs(hitValue) * -1; break;   // default take damage (negative)
        }

        if(blockType == BlockType.BARRIER)
        {
            Debug.Log("Horcrux Interference");
            // nullify hitValue if horcruxes are present
            if (HorcruxManager.Instance.HasHorcruxes && hookToHorcrux)
            {
                // This replaces whatever value was computed with -1, so a hooked barrier loses one
                // point per hit while horcruxes exist.
                hitValue = -1;
            }
        }

        // hitValue here is status points for HEAL, SHIELD, ENERGYDRAIN and ENERGYBOOST
        if (hitData.actionIntent == ActionIntent.HEAL ||
            hitData.actionIntent == ActionIntent.ATTACK ||
            hitData.actionIntent == ActionIntent.SPLASHDAMAGE ||
            hitData.actionIntent == ActionIntent.BOOM ||
            hitData.actionIntent == ActionIntent.SUPERDAMAGE ||
            hitData.actionIntent == ActionIntent.DECAY)
        {
            // WARPOD targets skip the HP change here; only the health renderer receives the value.
            if (blockType != BlockType.WARPOD)
            {
                if (hitData.scalableDamage)
                {
                    // The count covers the object's whole life; nothing in this class resets
                    // hitsReceived.
                    hitsReceived++;
                }

                if (hitsReceived > 10 && hitData.scalableDamage)
                {
                    // The n-th scalable hit past ten does 1/(n - 10) of its damage, at least 1.
                    // For example, at n = 12 and -40, the result is -20.
                    hitValue = Mathf.FloorToInt(hitValue * (1f / (hitsReceived - 10)));

                    // FloorToInt rounds negatives away from zero, so -40 at n = 13 gives
                    // floor(-13.33) = -14; the clamp keeps at least one point of damage.
                    if (hitValue > -1)
                    {
                        hitValue = -1;
                    }
                }

                // shield takes a hit before HP is adjusted
                if (HasStatusEffect(StatusEffect.SHIELD))
                {
                    // Example: -30 against shieldPower 20 returns -10 and leaves the shield at
                    // -10, which removes it; -5 against 20 returns 0 and leaves 15.
                    hitValue = CalculateShieldBlock(hitValue);
                }

                // do dominance damage check for endless dominance mode
                if(hitData.actionIntent == ActionIntent.ATTACK && LimitDominanceDamage(hitValue, out hitValue))
                {
                    // With a cap of 50, a hit of -70 becomes -50 and is rendered as MAXED; smaller
                    // hits pass unchanged.
                    damageRenderType = DamageRenderType.MAXED;
                }

                // Hack condition for characters with X BLOCK
                if (CompareTag("Block") && HasStatusEffect(StatusEffect.HACK))
                {
                    // This forces damage equal to current hp, so hp lands on exactly 0 and the
                    // Destroy check at the end fires.
                    hitValue = -combatData.hp;
                }

                // A HEAL is added here with no upper bound checked against GetMaxHP.
                combatData.hp += hitValue;

                if (hitData.reportTotalDamage)
                {
                    // Only this HP path reports totals, and only on request; decay hits turn
                    // reporting off.
                    TotalDamageManager.Instance.AddTotalDamage(hitValue);
                }
            }

            // This also runs for WARPOD targets, so subclasses get the signed value even when hp
            // was not changed here.
            UpdateHealthRenderer(hitValue);
        }
        else if (hitData.actionIntent == ActionIntent.ENERGYBOOST || hitData.actionIntent == ActionIntent.ENERGYDRAIN)
        {
            // A drain arrives negative here, and AddEnergy clamps the result at 0.
            AddEnergy(hitValue);
        }
        else if (hitData.actionIntent == ActionIntent.SHIELD)
        {
            // SHIELD sets shield power rather than adding to it.
            AddShield(hitValue);
        }
        // The flash runs for every intent, including NONE.
        flasher.Flash();

        // draw statuseffect bonus icons here
        if (isModHit)
        {
            if(extraBurnDamage > 0)
            {
                // Popups appear only for positive extras and are drawn at double scale on war
                // pods. Both branches set the scale because pooled objects can be reused from an
                // earlier spawn.
                Transform bonusText = PoolManager.Pools["Effects"].Spawn("BurnBonus", center.position, Quaternion.identity);

                if(blockType == BlockType.WARPOD)
                {
                    bonusText.localScale = Vector3.one * 2f;
                }
                else
                {
                    bonusText.localScale = Vector3.one;
                }
            }

            if (extraCryoDamage > 0)
            {
                Transform bonusText = PoolManager.Pools["Effects"].Spawn("CryoBonus", center.position, Quaternion.identity);

                if (blockType == BlockType.WARPOD)
                {
                    bonusText.localScale = Vector3.one * 2f;
                }
                else
                {
                    bonusText.localScale = Vector3.one;
                }
            }

            if(extraShockDamage > 0)
            {
                Transform bonusText = PoolManager.Pools["Effects"].Spawn("ShockBonus", center.position, Quaternion.identity);

                if (blockType == BlockType.WARPOD)
                {
                    bonusText.localScale = Vector3.one * 2f;
                }
                else
                {
                    bonusText.localScale = Vector3.one;
                }
            }

            if (extraAcidDamage > 0)
            {
                Transform bonusText = PoolManager.Pools["Effects"].Spawn("AcidBonus", center.position, Quaternion.identity);

                if (blockType == BlockType.WARPOD)
                {
                    bonusText.localScale = Vector3.one * 2f;
                }
                else
                {
                    bonusText.localScale = Vector3.one;
                }
            }
        }

        ShowDamage(hitValue, hitData.actionIntent, damageRenderType);

        // This is checked after every intent, including WARPOD hits whose hp this method did not
        // change.
        if (combatData.hp <= 0)
        {
            Destroy();
        }
    }

    // only used for dominance endless. Returns dominance damage limit when not zero
    private bool LimitDominanceDamage(int _netOutput, out int _result)
    {
        // The cap applies only in DominationEndless and never to Player-tagged characters; the out
        // value is set on both paths.
        if(SpawnManager.Instance.levelData.gamePlayType == GamePlayType.DominationEndless
            && !CompareTag("Player")
            && _netOutput <= -GameSettings.dominanceMaxDamage)
        {
            _result = -GameSettings.dominanceMaxDamage;
            return true;
        }

        _result = _netOutput;
        return false;
    }

    void ShowDamage(int _damage, ActionIntent _actionIntent, DamageRenderType renderType)
    {
        // NONE and SHIELD hits show no number.
        if (_actionIntent == ActionIntent.NONE || _actionIntent == ActionIntent.SHIELD)
        {
            return;
        }

        // Later checks override earlier ones, so a Player receiving a heal shows HEAL rather than
        // WARNING.
        if (CompareTag("Player"))
        {
            renderType = DamageRenderType.WARNING;
        }

        if (_actionIntent == ActionIntent.HEAL)
        {
            renderType = DamageRenderType.HEAL;
        }

        if (_actionIntent == ActionIntent.BOOM)
        {
            renderType = DamageRenderType.CRITICAL;
        }

        if(_actionIntent == ActionIntent.ENERGYBOOST)
        {
            renderType = DamageRenderType.ENERGYBOOST;
        }

        if(_actionIntent == ActionIntent.ENERGYDRAIN)
        {
            renderType = DamageRenderType.ENERGYDRAIN;
        }

        Vector3 loc = center.position;
        // A random offset of up to 0.2 on each axis keeps numbers from repeated hits from landing
        // on the same spot.
        loc.x += Random.Range(-0.2f, 0.2f);
        loc.y += Random.Range(-0.2f, 0.2f);

        Transform damageTextObj = PoolManager.Pools["Effects"].Spawn("DamageText", loc, Quaternion.identity);
        // The signed value is passed through, so the renderer sees negatives for damage and
        // drains.
        damageTextObj.GetComponent<DamageRenderer>().SetupDamageRenderer(_damage, renderType);
    }

    public virtual void SequenceAction() { }
    
    public virtual void Attack()
    {
        // The count restarts at zero for each attack; DeductActionCount ends the turn once the
        // count reaches zero or below.
        ResetActionCount();
        StartCoroutine("AttackRoutine");
    }

    public virtual IEnumerator AttackRoutine()
    {
        if(!attack)
        {
            // With no attack prefab, the routine waits 0.1 s and deducts once, taking the count
            // from 0 to -1 and ending the turn.
            yield return new WaitForSeconds(0.1f);
            DeductActionCount();
        }
        else
        {
            int shot = 0;
            while (shot < combatData.shots)
            {
                // The int overload of Random.Range excludes its upper bound, so every picked index
                // is valid for a non-empty list.
                int randPoint = Random.Range(0, attackSpawnPoints.Count);

                Transform attackAIO = PoolManager.Pools["Attacks"].Spawn(attack, attackSpawnPoints[randPoint].position, attackSpawnPoints[randPoint].rotation);
                // Each spawned action gets this character as its source; the combatData.shots
                // shots are fired 0.1 s apart.
                attackAIO.GetComponent<CharacterAction>().InitializeAction(this);
                yield return new WaitForSeconds(0.1f);
                shot++;
            }
        }

        StopCoroutine("AttackRoutine");
    }

    public virtual void SuperAttack()
    {
        // Energy is zeroed at once, while the attack itself spawns one second later through
        // Invoke, which calls SpawnSuperAttack by name.
        UseEnergy();
        AudioManager.Instance.Play("event:/Combat/UseSuper", 4f);
        SuperAnnouncementManager.Instance.ShowSkillAnnouncement(characterData.super);
        Invoke("SpawnSuperAttack", 1f);
    }

    public void SpawnSuperAttack()
    {
        // The pooled prefab is looked up by the name of characterData.super, so prefab names must
        // match those enum names.
        Transform spawnedAttack = PoolManager.Pools["Attacks"].Spawn(characterData.super.ToString(), center.position, root.rotation);
        spawnedAttack.GetComponent<CharacterAction>().InitializeAction(this);
    }

    void ResetActionCount()
    {
        actionCount = 0;
    }

    public void AddActionCount()
    {
        actionCount++;
    }

    public void DeductActionCount()
    {
        actionCount--;

        // At zero or below, every status timer ticks once and then the turn passes to
        // CombatManager.
        if(actionCount <= 0)
        {
            ProcessStatusEffects();
            CombatManager.Instance.EndTurn();
        }
    }

    public void AddEnergy(float amount)
    {
        // The multiplier applies only above 1, and it also scales negative drain amounts.
        if(PlayerController.Instance.energyMultiplier > 1f)
        {
            amount *= PlayerController.Instance.energyMultiplier;
        }

		// Example: energy 80 plus 30 at a multiplier of 1.5 gives 125, which is clamped to 100.
		combatData.energy = Mathf.Clamp(combatData.energy + amount, 0, 100);
		UpdateSuperRenderer(combatData.energy);
	}

	public void UseEnergy()
	{
        combatData.energy = 0;
        UpdateSuperRenderer(combatData.energy);
	}

    public void AddShield(int amount)
    {
        // This overwrites the current shield power; the first use spawns a Shield from the pool,
        // and later calls reuse it.
        combatData.shieldPower = amount;

        if(shield == null)
        {
            Transform _shield = PoolManager.Pools["Effects"].Spawn("Shield");
            shield = _shield.GetComponent<Shield>();
        }

        shield.InitializeShield(transform, combatData.shieldPower);
    }

    public int CalculateShieldBlock(int _netOutput)
    {
        // The original negative damage is kept so the shield is reduced by the full amount, not
        // only by what it absorbed.
        int incomingDamage = _netOutput;

        _netOutput += combatData.shieldPower;

        // A shield that covers all the damage yields 0, never a gain.
        if (_netOutput > 0)
        {
            _netOutput = 0;
        }

        combatData.shieldPower += incomingDamage;
        shield.UpdateShield(combatData.shieldPower);

        // remove shield effect from statuses when shield is fully used

        if (combatData.shieldPower <= 0)
        {
            // Once power reaches 0 or below, both the status and the shield object are removed.
            RemoveShieldEffect();
        }

        return _netOutput;
    }

    public int GetMaxHP()
    {
        // Max HP comes from the base stats, while GetHP reads the live value.
        return characterData.hp;
    }

    public int GetHP()
    {
        return combatData.hp;
    }

    public int GetNetAttackDamage()
    {
        int netDamage = combatData.power;

        if (activeStatusEffects.Contains(StatusEffect.ATTACK_DOWN))
        {
            netDamage = Mathf.FloorToInt(netDamage * 0.5f);
        }

        // Both modifiers can stack: power 15 halves to floor(7.5) = 7, then rises to ceil(10.5) =
        // 11.
        if (activeStatusEffects.Contains(StatusEffect.ATTACK_UP))
        {
            netDamage = Mathf.CeilToInt(netDamage * 1.5f);
        }

        return netDamage;
    }

    // gets the damage for enemies, players have their own
    public int GetNetSplashDamage()
    {
        if (CompareTag("Enemy"))
        {
            // Enemies deal a third of superValue, floored, with no status modifiers applied: 100
            // gives 33.
            return Mathf.FloorToInt(combatData.superValue / 3f);
        }

        // Other characters take the selected PLASMA tech power, rounded up, and then apply the
        // usual attack modifiers.
        int netDamage = Mathf.CeilToInt(TechDataManager.Instance.GetSelectedTechTotalPower(TechType.PLASMA));
        if (activeStatusEffects.Contains(StatusEffect.ATTACK_DOWN))
        {
            netDamage = Mathf.FloorToInt(netDamage * 0.5f);
        }

        if (activeStatusEffects.Contains(StatusEffect.ATTACK_UP))
        {
            netDamage = Mathf.CeilToInt(netDamage * 1.5f);
        }

        return netDamage;
    }

    // for combatData.superValue
    public int GetNetSuperDamage(float rawDamage)
    {
        // The raw value is rounded up first and then takes the same modifiers as
        // GetNetAttackDamage.
        int netDamage = Mathf.CeilToInt(rawDamage);

        if (activeStatusEffects.Contains(StatusEffect.ATTACK_DOWN))
        {
            netDamage = Mathf.FloorToInt(netDamage * 0.5f);
        }

        if (activeStatusEffects.Contains(StatusEffect.ATTACK_UP))
        {
            netDamage = Mathf.CeilToInt(netDamage * 1.5f);
        }

        return netDamage;
    }

    public float GetNetBurnResist()
    {
        // UP and DOWN shift the value by a flat 50 points and cancel each other out. The result is
        // not clamped, so it can fall below 0 or exceed 100, which TakeHit turns into larger or
        // negative bonus damage.
        float _result = combatData.burnResist;
        if (activeStatusEffects.Contains(StatusEffect.BURN_RESIST_DOWN))
        {
            _result -= 50f;
        }

        if (activeStatusEffects.Contains(StatusEffect.BURN_RESIST_UP))
        {
            _result += 50f;
        }

        return _result;
    }

    public float GetNetCryoResist()
    {
        float _result = combatData.cryoResist;
        if (activeStatusEffects.Contains(StatusEffect.CRYO_RESIST_DOWN))
        {
            _result -= 50f;
        }

        if (activeStatusEffects.Contains(StatusEffect.CRYO_RESIST_UP))
        {
            _result += 50f;
        }

        return _result;
    }

    public float GetNetShockResist()
    {
        float _result = combatData.shockResist;
        if (activeStatusEffects.Contains(StatusEffect.SHOCK_RESIST_DOWN))
        {
            _result -= 50f;
        }

        if (activeStatusEffects.Contains(StatusEffect.SHOCK_RESIST_UP))
        {
            _result += 50f;
        }

        return _result;
    }

    public float GetNetAcidResist()
    {
        float _result = combatData.acidResist;

        if (activeStatusEffects.Contains(StatusEffect.ACID_RESIST_DOWN))
        {
            _result -= 50f;
        }

        if (activeStatusEffects.Contains(StatusEffect.ACID_RESIST_UP))
        {
            _result += 50f;
        }

        return _result;
    }

    /// <summary>
    /// These four resists have no status modifiers; CheckStatusHitSuccess compares each one against
    /// a roll from 0 to 100.
    /// </summary>
    public float GetStasisResist()
    {
        return combatData.stasisResist;
    }

    public float GetHackResist()
    {
        return combatData.hackResist;
    }

    public float GetDecayResist()
    {
        return combatData.decayResist;
    }

    public float GetPanicResist()
    {
        return combatData.panicResist;
    }

	public int GetCharacterLevel()
	{
		return characterData.level;
	}

    public List<StatusEffect> GetActiveStatusEffects()
    {
        // The live list is returned, so callers that modify it change this character's effects
        // directly.
        return activeStatusEffects;
    }

    public void SetStatusEffect(StatusEffect effect, bool? isSureHit = false)
    {
        // An effect that is already active is ignored entirely, so reapplying it does not reset
        // its counter.
        if (!activeStatusEffects.Contains(effect))
        {
            bool isImmune = false;

            bool hitSuccess = CheckStatusHitSuccess(effect, out isImmune);
            Debug.Log("is sure hit " + isSureHit.Value);

            // a sure hit lands unless the character is immune
            if (hitSuccess || (isSureHit.Value && !isImmune))
            {
                activeStatusEffects.Add(effect);

                // Each character gets one renderer, parented to root and created with its first
                // effect; Block-tagged objects never get one.
                if(statusEffectRenderer == null && !CompareTag("Block"))
                {
                    Transform _statusEffectRenderer = PoolManager.Pools["Effects"].Spawn("StatusEffectRenderer", center.position, Quaternion.identity, root);
                    statusEffectRenderer = _statusEffectRenderer.GetComponent<StatusEffectRenderer>();
                    statusEffectRenderer.SetupStatusEffectRenderer(this);
                }

                // do stuff for all new status hits
                if (effect == StatusEffect.STASIS)
                {
                    InitStasis();
                }

                if (effect == StatusEffect.DECAY)
                {
                    InitDecay();
                }

                if (effect == StatusEffect.HACK)
                {
                    InitOverload();
                }

                if (effect == StatusEffect.PANIC)
                {
                    InitPanic();
                }

                // The up and down variants reset the same counter, and since each is added only
                // when absent, a character can hold both at once.
                if (effect == StatusEffect.DEFENSE_UP)
                {
                    InitDefenseMod();
                }

                if(effect == StatusEffect.DEFENSE_DOWN)
                {
                    InitDefenseMod();
                }

                if(effect == StatusEffect.ATTACK_UP)
                {
                    InitAttackMod();
                }

                if(effect == StatusEffect.ATTACK_DOWN)
                {
                    InitAttackMod();
                }

                if (effect == StatusEffect.BURN_RESIST_UP || effect == StatusEffect.BURN_RESIST_DOWN)
                {
                    InitBurn();
                }

                if(effect == StatusEffect.CRYO_RESIST_UP || effect == StatusEffect.CRYO_RESIST_DOWN)
                {
                    InitCryo();
                }

                if(effect == StatusEffect.SHOCK_RESIST_UP || effect == StatusEffect.SHOCK_RESIST_DOWN)
                {
                    InitShock();
                }

                if(effect == StatusEffect.ACID_RESIST_UP || effect == StatusEffect.ACID_RESIST_DOWN)
                {
                    InitAcid();
                }
            }
            else
            {
                // show a status immune popup
                if(isImmune)
                {
                    // Immune text appears when resist is 100 or more; otherwise a failed roll
                    // shows resist text.
                    PoolManager.Pools["Effects"].Spawn("ImmuneText", center.position, Quaternion.identity);
                }
                else
                {
                    PoolManager.Pools["Effects"].Spawn("ResistText", center.position, Quaternion.identity);
                }                
            }
        }
    }

    public void RemoveStatusEffect(StatusEffect effect)
    {
        if (activeStatusEffects.Contains(effect))
        {
            activeStatusEffects.Remove(effect);

            // The renderer is removed only when the last effect goes.
            if(activeStatusEffects.Count == 0 && statusEffectRenderer != null)
            {
                statusEffectRenderer.Despawn();
                statusEffectRenderer = null;
            }
        }
    }

    public void RemoveAllStatusEffects()
    {
        // This replaces the list and leaves the counters at their old values; the Init methods
        // reset them the next time an effect is applied.
        activeStatusEffects = new List<StatusEffect>();

        if(statusEffectRenderer != null)
        {
            statusEffectRenderer.Despawn();
            statusEffectRenderer = null;
        }
    }

    // returns if status effect was hit successfully or resisted and is immune or not
    public bool CheckStatusHitSuccess(StatusEffect effect, out bool isImmune)
    {
        bool _hitSuccess = false;
        isImmune = false;

        switch(effect)
        {
            case StatusEffect.STASIS:
                // Resist of 100 or more means immunity. Otherwise the effect lands when a uniform
                // roll from 0 to 100 exceeds the resist, so resist 30 lands about 70% of the time.
                if(GetStasisResist() >= 100f)
                {
                    isImmune = true;
                }
                else
                {
                    if(Random.Range(0f, 100f) > GetStasisResist())
                    {
                        _hitSuccess = true;
                    }
                }
                break;

            case StatusEffect.DECAY:
                if (GetDecayResist() >= 100f)
                {
                    isImmune = true;
                }
                else
                {
                    if (Random.Range(0f, 100f) > GetDecayResist())
                    {
                        _hitSuccess = true;
                    }
                }
                break;

            case StatusEffect.PANIC:
                if (GetPanicResist() >= 100f)
                {
                    isImmune = true;
                }

                // For PANIC and HACK the roll still runs when the character is immune, but a roll
                // of at most 100 cannot exceed a resist of 100 or more, so the hit fails and
                // isImmune stays true.
                if (Random.Range(0f, 100f) > GetPanicResist())
                {
                    _hitSuccess = true;
                }
                break;

            case StatusEffect.HACK:
                if (GetHackResist() >= 100f)
                {
                    isImmune = true;
                }

                if (Random.Range(0f, 100f) > GetHackResist())
                {
                    _hitSuccess = true;
                }
                break;

            default:
                // All other effects always land.
                _hitSuccess = true;
                break;
        }

        if(_hitSuccess)
        {
            Debug.Log(string.Format("Status effect ({0}) hit successfully", effect));
        }
        else
        {
            Debug.Log(string.Format("Status effect ({0}) hit failed", effect));
        }
        
        return _hitSuccess;
    }

    public bool HasStatusEffect(StatusEffect effect)
    {
        // This is a linear scan with the same result as Contains.
        for(int i = 0; i < activeStatusEffects.Count; i++)
        {
            if(activeStatusEffects[i] == effect)
            {
                return (true);
            }
        }

        return (false);
    }

    public void RemoveShieldEffect()
    {
        // The shield object is touched only while the SHIELD status is present.
        if (HasStatusEffect(StatusEffect.SHIELD))
        {
            combatData.shieldPower = 0;
            shield.DespawnShield();
            shield = null;

            RemoveStatusEffect(StatusEffect.SHIELD);
        }

        if (statusEffectRenderer != null)
        {
            // The renderer is refreshed so its display follows the removal.
            statusEffectRenderer.SetupStatusEffectRenderer(this);
        }
    }

    // process all status effects here
    public void ProcessStatusEffects()
    {
        // This runs once at each end of turn. Stasis and panic tick first, then decay deals
        // damage, and then the stat timers tick.
        if (HasStatusEffect(StatusEffect.STASIS))
        {
            ProcessStasis();
        }

        if (HasStatusEffect(StatusEffect.PANIC))
        {
            ProcessPanic();
        }

        if (HasStatusEffect(StatusEffect.DECAY))
        {
            // Decay damage goes through TakeHit, which can Destroy the character before the
            // remaining timers tick.
            TakeDecayDamage();
        }

        // has status overload, ugh too lazy to type fully
        if (HasStatusEffect(StatusEffect.HACK))
        {
            ProcessHack();
        }

        if (HasStatusEffect(StatusEffect.ATTACK_UP) || HasStatusEffect(StatusEffect.ATTACK_DOWN))
        {
            ProcessAttackMod();
        }

        if (HasStatusEffect(StatusEffect.DEFENSE_UP) || HasStatusEffect(StatusEffect.DEFENSE_DOWN))
        {
            ProcessDefenseMod();
        }

        if (HasStatusEffect(StatusEffect.BURN_RESIST_UP) || HasStatusEffect(StatusEffect.BURN_RESIST_DOWN))
        {
            ProcessBurn();
        }

        if (HasStatusEffect(StatusEffect.CRYO_RESIST_UP) || HasStatusEffect(StatusEffect.CRYO_RESIST_DOWN))
        {
            ProcessCryo();
        }

        if (HasStatusEffect(StatusEffect.SHOCK_RESIST_UP) || HasStatusEffect(StatusEffect.SHOCK_RESIST_DOWN))
        {
            ProcessShock();
        }

        if (HasStatusEffect(StatusEffect.ACID_RESIST_UP) || HasStatusEffect(StatusEffect.ACID_RESIST_DOWN))
        {
            ProcessAcid();
        }
    }

    void InitStasis()
    {
        // Stasis and panic last a single pass and are removed on the first ProcessStatusEffects
        // after they are applied.
        stasisCounter = 1;
    }

    void ProcessStasis()
    {
        stasisCounter--;

        if (stasisCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.STASIS);
        }
    }

    void InitDecay()
    {
        // Outside the DecayZone rule, decay deals damage three times and is then removed.
        decayCounter = 3;
    }

    void TakeDecayDamage()
    {
        // decay reduction formula
        HitData decayReductionData = new HitData();
        // DECAY is not a mod hit, so color, defense and elemental bonuses are skipped; the default
        // sign makes it damage, and because it is not scalable it does not advance hitsReceived.
        decayReductionData.actionIntent = ActionIntent.DECAY;
        decayReductionData.colorType = ColorType.None;
        decayReductionData.scalableDamage = false;
        decayReductionData.reportTotalDamage = false;

        // current decay formula is 20% of current health...
        if (tag == "Player")
        {
            // Players use HealthMeterManager health rather than combatData.hp; 47 gives floor(9.4)
            // = 9.
            decayReductionData.hitValue = Mathf.FloorToInt(0.2f * HealthMeterManager.Instance.GetCurrentHealth());
        }
        else
        {
            decayReductionData.hitValue = Mathf.FloorToInt(0.2f * combatData.hp);
        }

        // apply decay damage
        TakeHit(decayReductionData);    // also known as magical self-harm

        // do not countdown decay on DecayZone dominance
        if(!(SpawnManager.Instance.levelData.gamePlayType == GamePlayType.DominationEndless && DominationEventManager.Instance.eventData.dominationRule == Dominance.DominationRule.DecayZone))
        {
            // Under DecayZone the counter never falls, so decay stays until something else removes
            // it.
            decayCounter--;
        }

        if (decayCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.DECAY);
        }
    }

    // can only be called for players for Super CYBERNETICS shutting down random opposing objects
    void InitOverload()
    {
        overloadCounter = 3;

        if (CompareTag("Player"))
        {
            // A Player's hack is registered by pod id, which matches the removal in ProcessHack.
            CharacterSuperManager.Instance.SetHack(BattleTeamManager.Instance.GetPodID(this));
        }
    }

    void ProcessHack()
    {
        overloadCounter--;

        if (overloadCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.HACK);

            if (CompareTag("Player"))
            {
                CharacterSuperManager.Instance.RemoveHack(BattleTeamManager.Instance.GetPodID(this));
            }
        }
    }

    void InitPanic()
    {
        panicCounter = 1;
    }

    void ProcessPanic()
    {
        panicCounter--;

        if (panicCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.PANIC);
        }
    }

    void InitDefenseMod()
    {
        defenseModCounter = 3;
    }

    void ProcessDefenseMod()
    {
        defenseModCounter--;

        // Reaching exactly zero removes both variants, since they share one timer.
        if(defenseModCounter == 0)
        {
            RemoveStatusEffect(StatusEffect.DEFENSE_DOWN);
            RemoveStatusEffect(StatusEffect.DEFENSE_UP);
        }
    }

    void InitAttackMod()
    {
        attackModCounter = 3;
    }

    void ProcessAttackMod()
    {
        attackModCounter--;

        if (attackModCounter == 0)
        {
            RemoveStatusEffect(StatusEffect.ATTACK_DOWN);
            RemoveStatusEffect(StatusEffect.ATTACK_UP);
        }
    }

    void InitBurn()
    {
        burnModCounter = 3;
    }

    void ProcessBurn()
    {
        burnModCounter--;

        // Both resist variants are removed together because they share burnModCounter.
        if(burnModCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.BURN_RESIST_UP);
            RemoveStatusEffect(StatusEffect.BURN_RESIST_DOWN);
        }
    }

    void InitCryo()
    {
        cryoModCounter = 3;
    }

    void ProcessCryo()
    {
        cryoModCounter--;

        if(cryoModCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.CRYO_RESIST_UP);
            RemoveStatusEffect(StatusEffect.CRYO_RESIST_DOWN);
        }
    }

    void InitShock()
    {
        shockModCounter = 3;
    }

    void ProcessShock()
    {
        shockModCounter--;

        if(shockModCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.SHOCK_RESIST_UP);
            RemoveStatusEffect(StatusEffect.SHOCK_RESIST_DOWN);
        }
    }

    void InitAcid()
    {
        acidModCounter = 3;
    }

    void ProcessAcid()
    {
        acidModCounter--;

        if(acidModCounter <= 0)
        {
            RemoveStatusEffect(StatusEffect.ACID_RESIST_UP);
            RemoveStatusEffect(StatusEffect.ACID_RESIST_DOWN);
        }
    }

    public virtual void InitializeHealthRenderer() { }

    public virtual void UpdateHealthRenderer(int damageDelta)
    {
    }

    public virtual void UpdateSuperRenderer(float energyAmount)
    {
    }

    public void ResetAttachmentRotation()
    {
        attachmentRoot.rotation = Quaternion.identity;
    }

    public void InvertAttachmentRotation()
    {
        // Resetting first means repeated calls land at 180 degrees instead of accumulating
        // rotation.
        ResetAttachmentRotation();
        attachmentRoot.Rotate(Vector3.forward * 180f);
    }

    public void FireThrusters()
    {
        // fire thruster "attacks" for super skills here
        if (attackSpawnPoints.Count > 0)
        {
            // Only the first spawn point gets thrusters, and the effect is parented to it so it
            // follows the character.
            Transform thrustersEffect = PoolManager.Pools["Effects"].Spawn("Thrusters", attackSpawnPoints[0].position, Quaternion.identity);
            thrustersEffect.GetComponent<Thrusters>().InitializeThrusters(combatData.colorType);
            
            thrustersEffect.SetParent(attackSpawnPoints[0]);
        }
    }

    public virtual void Destroy()
    {
        // The explosion is sized by deathExplosionSize and spawned before the object despawns.
        Transform _explosion = PoolManager.Pools["Effects"].Spawn("Explosion", center.position, Quaternion.identity);
        _explosion.GetComponent<Explosion>().SetupExplosion(deathExplosionSize);
        Despawn();
    }

    public virtual void Revive() { }

    public virtual void FadeOut()
    {
        anim.Play("FadeOut");
    }

    public virtual void Despawn()
    {
        // Horcruxes are unhooked before SpawnManager takes the root, and the root is deactivated
        // last.
        if (hookToHorcrux)
        {
            HorcruxManager.Instance.UnhookHorcruxes();
        }     

        SpawnManager.Instance.Despawn(root.gameObject, blockType);
        root.gameObject.SetActive(false);
    }
}
