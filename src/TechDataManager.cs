using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The war pod's tech: each tech type has tiers (TierData), each with a level (0 while not owned);
/// the highest owned tier is the selected one whose power is used in combat. Levels are saved to a file.
/// </summary>
public class TechDataManager : MonoBehaviour {
    private static TechDataManager _instance = null;
    public static TechDataManager Instance { get { return _instance; } }

    [System.Serializable]
    public class SaveData {
        public List<int> levels = new List<int> ();
    }

    [Header ("Plasma Tiers")]
    [SerializeField] private List<TierData> plasmaTiers = new List<TierData> () {
        new TierData { power = new List<int> () { 10, 12, 14, 16, 18 } },
        new TierData { power = new List<int> () { 0, 20, 24, 28, 32 }, ability = Google2u.AbilityDB.rowIds.SBAMMUZ_STAR, abilityValue = 20 },
        new TierData { power = new List<int> () { 0, 30, 36, 42, 48 }, ability = Google2u.AbilityDB.rowIds.LOOTER, abilityValue = 25 },
    };

    private SaveData activeData;
    private string dataPath;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);

        dataPath = Path.Combine (Application.persistentDataPath, "TechSaveData");
        activeData = File.Exists (dataPath) ? JsonUtility.FromJson<SaveData> (File.ReadAllText (dataPath)) : new SaveData ();
    }

    public List<TierData> GetTiers (TechType techType) {
        return plasmaTiers;
    }

    /// <summary>
    /// The tier's level; 0 while the player does not own it.
    /// </summary>
    public int GetTierLevel (TechType techType, int tierIndex) {
        return tierIndex < activeData.levels.Count ? activeData.levels[tierIndex] : 0;
    }

    /// <summary>
    /// Raises the tier's level by one, up to its last power entry, and saves.
    /// </summary>
    public void LevelUpAndSaveData (TechType techType, int tierIndex) {
        while (activeData.levels.Count <= tierIndex) activeData.levels.Add (0);
        activeData.levels[tierIndex] = Mathf.Min (activeData.levels[tierIndex] + 1, GetTiers (techType)[tierIndex].power.Count - 1);
        File.WriteAllText (dataPath, JsonUtility.ToJson (activeData));
    }

    public float GetSelectedTechTotalPower (TechType techType) {
        int tier = GetTiers (techType).Count - 1;
        while (tier > 0 && GetTierLevel (techType, tier) == 0) tier--;
        return GetTiers (techType)[tier].power[GetTierLevel (techType, tier)];
    }

    public void EraseData () {
        File.Delete (dataPath);
        activeData = new SaveData ();
    }
}
