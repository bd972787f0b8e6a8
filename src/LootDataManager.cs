using System.IO;
using UnityEngine;

/// <summary>
/// The player's loot store: how many of each loot they hold, saved to a file.
/// </summary>
public class LootDataManager : MonoBehaviour {
    private static LootDataManager _instance = null;
    public static LootDataManager Instance { get { return _instance; } }

    private LootDataList lootData = new LootDataList ();
    private string dataPath;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);

        dataPath = Path.Combine (Application.persistentDataPath, "LootSaveData");
        if (File.Exists (dataPath)) lootData = JsonUtility.FromJson<LootDataList> (File.ReadAllText (dataPath));
    }

    public int GetLootQuantity (Loot loot) {
        int i = lootData.loot.IndexOf (loot);
        return i < 0 ? 0 : lootData.quantity[i];
    }

    public bool HasLoot (Loot loot) {
        return GetLootQuantity (loot) > 0;
    }

    /// <summary>
    /// Adds the quantity (negative to spend), never going below 0, and saves.
    /// </summary>
    public void SaveNewLootData (Loot loot, int quantity) {
        int i = lootData.loot.IndexOf (loot);
        if (i < 0) {
            lootData.loot.Add (loot);
            lootData.quantity.Add (0);
            i = lootData.loot.Count - 1;
        }
        lootData.quantity[i] = Mathf.Max (0, lootData.quantity[i] + quantity);
        File.WriteAllText (dataPath, JsonUtility.ToJson (lootData));
    }

    public void EraseData () {
        File.Delete (dataPath);
        lootData = new LootDataList ();
    }
}
