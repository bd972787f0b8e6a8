/*
 * Loads the party from a JSON file under persistentDataPath when it wakes, or writes a default
 * party there if the file is absent. It then hands out and replaces that one in-memory copy.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the party data and saves it under persistentDataPath, so it is read back after a restart.
/// </summary>
public class PartyDataManager : MonoBehaviour
{
    private static PartyDataManager _instance = null;
    public static PartyDataManager Instance { get { return _instance; } }

    private PartyData activePartyData;
    private string dataPath;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);

        dataPath = Path.Combine(Application.persistentDataPath, "PartySaveData");
        if (File.Exists(dataPath))
        {
            activePartyData = JsonUtility.FromJson<PartyData>(File.ReadAllText(dataPath));
        }
        else
        {
            // With no file, SaveNewParty both writes the default party and sets activePartyData.
            SaveNewParty(new PartyData());
        }
    }

    public PartyData GetActivePartyData()
    {
        return activePartyData;
    }

    public void SaveNewParty(PartyData newParty)
    {
        // The file is written before the field is set, so if writing throws, the in-memory party
        // stays as it was.
        File.WriteAllText(dataPath, JsonUtility.ToJson(newParty));
        activePartyData = newParty;
    }
}
