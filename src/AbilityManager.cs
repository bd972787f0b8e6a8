using System.Collections.Generic;
using Google2u;
using UnityEngine;

/// <summary>
/// Answers whether an ability is in effect; abilities come from the tech tiers the player owns.
/// </summary>
public class AbilityManager : MonoBehaviour {
    private static AbilityManager _instance = null;
    public static AbilityManager Instance { get { return _instance; } }

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    /// <summary>
    /// True when an owned tech tier carries the ability; value is its strength in percent.
    /// </summary>
    public bool GetAbilityEffect (AbilityDB.rowIds ability, out float value) {
        value = 0f;
        foreach (TechType type in System.Enum.GetValues (typeof (TechType))) {
            List<TierData> tiers = TechDataManager.Instance.GetTiers (type);
            for (int i = 0; i < tiers.Count; i++) {
                if (TechDataManager.Instance.GetTierLevel (type, i) > 0 && tiers[i].abilityValue > 0 && tiers[i].ability == ability) {
                    value = tiers[i].abilityValue;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// With the Sbammuz Star ability, a destroyed block drops a second orb at the ability's chance (percent).
    /// </summary>
    public bool SbammuzStarCheck () {
        float chance;
        return GetAbilityEffect (AbilityDB.rowIds.SBAMMUZ_STAR, out chance) && Random.value * 100f < chance;
    }
}
