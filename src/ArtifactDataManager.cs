/*
 * Keeps the artifact table and the player's artifact levels and selection, read from and written
 * to a JSON file under the persistent data path. Awake loads the file and pads the level list to
 * the table's length, so the level getters can index any table entry. The cost getters index the
 * stat lists by the current level and give 0 or Loot.None once an artifact is maxed. Each change
 * rewrites the whole save at once.
 */
using System.Collections.Generic;
using System.IO;
using Google2u;
using UnityEngine;

/// <summary>
/// Artifact stats (entry 0 is the empty "no artifact" entry) and the saved levels and selection.
/// Level 0 is locked; level n gives power[n - 1], and the costs at index n buy level n + 1.
/// </summary>
public class ArtifactDataManager : MonoBehaviour
{
    [System.Serializable]
    public class ArtifactData
    {
        public List<ArtifactStats> stats = new List<ArtifactStats>();
    }

    private static ArtifactDataManager _instance = null;
    public static ArtifactDataManager Instance { get { return _instance; } }

    /// <summary>
    /// Entry 0 is empty, so the artifacts use indices 1 to 4. ArtifactBlock shows index 4, the pod
    /// bank, as equipped whenever it is unlocked.
    /// </summary>
    [Header("Stats")]
    public ArtifactData artifactData = new ArtifactData { stats = {
        new ArtifactStats(),
        Stats(ArtifactDB.rowIds.PlasmaLens, ArtifactInfoDB.rowIds.PlasmaLensInfo, Loot.PlasmaOrb, new float[] { 5, 10, 15, 20, 25 }),
        Stats(ArtifactDB.rowIds.AegisCoil, ArtifactInfoDB.rowIds.AegisCoilInfo, Loot.ScrapMetal, new float[] { 10, 20, 30, 40, 50 }),
        Stats(ArtifactDB.rowIds.VitalSpore, ArtifactInfoDB.rowIds.VitalSporeInfo, Loot.StickyStuff, new float[] { 4, 8, 12, 16, 20 }),
        Stats(ArtifactDB.rowIds.PodBank, ArtifactInfoDB.rowIds.PodBankInfo, Loot.Circuitry, new float[] { 20, 30, 40, 50, 60 }),
    } };

    private ArtifactSaveData saveData;
    private string dataPath;

    /// <summary>
    /// Costs at each level: coins 500 + 500 a level, medals 1 + 1 a level, the artifact's loot 5 + 5
    /// a level, and from the third level on power cells 5 + 5 a level.
    /// </summary>
    static ArtifactStats Stats(ArtifactDB.rowIds name, ArtifactInfoDB.rowIds info, Loot loot, float[] power)
    {
        ArtifactStats s = new ArtifactStats { artifactName = name, artifactInfo = info, power = new List<float>(power),
            loot0 = new List<Loot>(), loot0Cost = new List<int>(), loot1 = new List<Loot>(), loot1Cost = new List<int>(),
            hexCoinCost = new List<int>(), medalsCost = new List<int>() };
        // At i = 2, for example, the level costs 1500 coins, 3 medals, 15 of the artifact's own
        // loot and 5 power cells.
        for (int i = 0; i < power.Length; i++)
        {
            s.hexCoinCost.Add(500 + i * 500);
            s.medalsCost.Add(1 + i);
            s.loot0.Add(loot);
            s.loot0Cost.Add(5 + i * 5);
            s.loot1.Add(i < 2 ? Loot.None : Loot.PowerCell);
            s.loot1Cost.Add(i < 2 ? 0 : 5 * (i - 1));
        }
        return s;
    }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);

        dataPath = Path.Combine(Application.persistentDataPath, "ArtifactSaveData");
        // When no file exists, the save starts with no levels, and the padding below leaves every
        // artifact locked.
        if (File.Exists(dataPath))
        {
            saveData = JsonUtility.FromJson<ArtifactSaveData>(File.ReadAllText(dataPath));
        }
        else
        {
            saveData = new ArtifactSaveData { levels = new List<int>() };
        }
        // Artifacts added after the save was written start locked.
        while (saveData.levels.Count < artifactData.stats.Count)
        {
            saveData.levels.Add(0);
        }
    }

    void SaveData()
    {
        // The transactions count goes up on every save and is written out with the data.
        saveData.transactions++;
        File.WriteAllText(dataPath, JsonUtility.ToJson(saveData));
    }

    public int GetArtifactLevel(int index)
    {
        return saveData.levels[index];
    }

    public int GetSelectedArtifact()
    {
        return saveData.selectedArtifact;
    }

    public float GetPowerValue(int index)
    {
        int level = GetArtifactLevel(index);
        // For example, AegisCoil at level 3 gives power[2], which is 30.
        return level == 0 ? 0f : artifactData.stats[index].power[level - 1];
    }

    bool IsMaxed(int index)
    {
        // An artifact is maxed once its level reaches the number of power values, 5 for each
        // artifact here. The cost lists have that many entries, so this check keeps a maxed level
        // from indexing past them.
        return GetArtifactLevel(index) >= artifactData.stats[index].power.Count;
    }

    public int GetHexCost(int index)
    {
        return IsMaxed(index) ? 0 : artifactData.stats[index].hexCoinCost[GetArtifactLevel(index)];
    }

    public int GetMedalCost(int index)
    {
        return IsMaxed(index) ? 0 : artifactData.stats[index].medalsCost[GetArtifactLevel(index)];
    }

    public int GetLootCost(int index, int slot)
    {
        if (IsMaxed(index)) return 0;
        // Slot 0 is the artifact's own loot and slot 1 is power cells, which on the first two
        // levels cost 0 with Loot.None.
        return (slot == 0 ? artifactData.stats[index].loot0Cost : artifactData.stats[index].loot1Cost)[GetArtifactLevel(index)];
    }

    public Loot GetLootRequired(int index, int slot)
    {
        if (IsMaxed(index)) return Loot.None;
        return (slot == 0 ? artifactData.stats[index].loot0 : artifactData.stats[index].loot1)[GetArtifactLevel(index)];
    }

    public void LevelUpAndSaveData(int index)
    {
        saveData.levels[index]++;
        SaveData();
    }

    public void UnlockAndSaveData(int index)
    {
        // Unlocking sets the level to 1 whatever it was before.
        saveData.levels[index] = 1;
        SaveData();
    }

    public void SetSelectionAndSaveData(int index)
    {
        // ArtifactBlock shows an artifact as equipped when this index equals its own, except for
        // the pod bank.
        saveData.selectedArtifact = index;
        SaveData();
    }
}
