using System;
using Google2u;
using UnityEngine;

/// <summary>
/// A hero's or unit's data. HeroCard caches the display strings on it; combat keeps the base
/// values in one Character and the changing ones (hp, energy, shield) in a clone.
/// </summary>
[Serializable]
public class Character
{
    [Header("Identity")]
    public string name = string.Empty;
    public string displayName = string.Empty;
    public string displayTitle = string.Empty;
    public string displayRace = string.Empty;
    public RaceDB.rowIds race;
    public ColorType colorType;
    public int rarity;
    public int level = 1;
    public int quantity;
    public bool hasEventBonus;

    [Header("Combat")]
    public int hp;
    public int power;
    public int defense;
    public float energy;
    public int shieldPower;
    public int shots = 1;
    public SuperAttack super;
    public float superValue;
    public int specialAttackTurn = 1;

    [Header("Resists")]
    public float burnResist, cryoResist, shockResist, acidResist;
    public float stasisResist, hackResist, decayResist, panicResist;

    [Header("Mission Skills")]
    public int combat, intel, support, medic;

    /// <summary>
    /// Every 20 levels is a rank: levels 1-20 are rank 0, 21-40 rank 1, capped at GetMaxRank.
    /// </summary>
    public int GetRank ()
    {
        return Mathf.Clamp ((level - 1) / 20, 0, GetMaxRank ());
    }

    /// <summary>
    /// Rarer heroes rank higher: a common hero tops out at rank 1, a legendary one at rank 4.
    /// </summary>
    public int GetMaxRank ()
    {
        return rarity + 1;
    }

    public bool isMaxedProgress { get { return CharacterDataUtility.Instance.isMaxedProgress (name); } }

    /// <summary>
    /// The hero's card art; null for a name that is no hero (an empty slot).
    /// </summary>
    public Sprite GetCard ()
    {
        CharacterNameDB.rowIds id;
        return Enum.TryParse (name, out id) ? CharacterDataUtility.Instance.GetCard (id) : null;
    }

    /// <summary>
    /// Heroes (PUFF) take their name from CharacterNameDB; other units show their own name.
    /// </summary>
    public string GetEntityDisplayName (EntityType entityType)
    {
        CharacterNameDB.rowIds id;
        if (entityType == EntityType.PUFF && Enum.TryParse (name, out id))
            return CharacterNameDB.Instance.GetRow (id).GetStringDataByIndex (GameManager.language);
        return name;
    }

    /// <summary>
    /// The title is the rarity's name, e.g. "Epic".
    /// </summary>
    public string GetEntityTitle ()
    {
        UIDB.rowIds[] titles = { UIDB.rowIds.Common, UIDB.rowIds.Rare, UIDB.rowIds.Epic, UIDB.rowIds.Legendary };
        return UIDB.Instance.GetRow (titles[Mathf.Clamp (rarity, 0, (int) Rarity.LEGENDARY)]).GetStringDataByIndex (GameManager.language);
    }

    public string GetEntityRace ()
    {
        return RaceDB.Instance.GetRow (race).GetStringDataByIndex (GameManager.language);
    }

    public Character CloneCharacter ()
    {
        return (Character)MemberwiseClone ();
    }

    /// <summary>
    /// Overwrites every field with the other's, keeping this instance (pooled units reuse it).
    /// </summary>
    public void CopyValues (Character other)
    {
        foreach (var field in typeof (Character).GetFields ())
            field.SetValue (this, field.GetValue (other));
    }
}
