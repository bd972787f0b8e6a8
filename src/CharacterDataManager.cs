using System.Collections.Generic;
using System.IO;
using Google2u;
using UnityEngine;

/// <summary>
/// The heroes the player owns: card quantity, level (0 while locked) and unlock state, saved to a file.
/// </summary>
public class CharacterDataManager : MonoBehaviour {
    private static CharacterDataManager _instance = null;
    public static CharacterDataManager Instance { get { return _instance; } }

    [System.Serializable]
    public class HeroData {
        public string name;
        public int level;
        public int quantity;
    }

    [System.Serializable]
    public class SaveData {
        public List<HeroData> heroes = new List<HeroData> ();
    }

    [Header ("Data")]
    [SerializeField] private SaveData initData = new SaveData () { heroes = new List<HeroData> () { new HeroData () { name = "Buddy", level = 1 } } };
    private SaveData activeData;
    private string dataPath;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);

        dataPath = Path.Combine (Application.persistentDataPath, "CharacterSaveData");
        if (File.Exists (dataPath)) {
            activeData = JsonUtility.FromJson<SaveData> (File.ReadAllText (dataPath));
        } else {
            RecreateFromInitial ();
        }
    }

    void Save () {
        File.WriteAllText (dataPath, JsonUtility.ToJson (activeData));
    }

    HeroData Get (string name) {
        return activeData.heroes.Find (h => h.name == name);
    }

    /// <summary>
    /// Back to the initial roster (a copy, so the inspector data stays as it is), saved.
    /// </summary>
    public void RecreateFromInitial () {
        activeData = JsonUtility.FromJson<SaveData> (JsonUtility.ToJson (initData));
        Save ();
    }

    /// <summary>
    /// True once the player ever got a card of this hero.
    /// </summary>
    public bool HasCharacter (string name) {
        return Get (name) != null;
    }

    public bool IsUnlocked (string name) {
        HeroData h = Get (name);
        return h != null && h.level > 0;
    }

    public int GetCharacterLevel (string name) {
        HeroData h = Get (name);
        return h == null ? 0 : h.level;
    }

    public int GetCharacterQuantity (string name) {
        HeroData h = Get (name);
        return h == null ? 0 : h.quantity;
    }

    /// <summary>
    /// Every released hero's name, owned or not.
    /// </summary>
    public List<string> GetRoster () {
        return CharacterDataUtility.Instance.GetRosterNames ();
    }

    /// <summary>
    /// The hero's data as the player has it: fixed stats at its level, with its card quantity.
    /// </summary>
    public Character GetCharacter (string name) {
        Character c = CharacterDataUtility.Instance.GetBaseCharacter (name, GetCharacterLevel (name));
        c.quantity = GetCharacterQuantity (name);
        return c;
    }

    public void AddHeroCard (CharacterNameDB.rowIds heroName, int quantity) {
        HeroData h = Get (heroName.ToString ());
        if (h == null) {
            h = new HeroData () { name = heroName.ToString () };
            activeData.heroes.Add (h);
        }
        h.quantity += quantity;
        Save ();
    }

    /// <summary>
    /// Unlocks the hero at level 1, paying its unlock cost in cards.
    /// </summary>
    public void UnlockHero (CharacterNameDB.rowIds heroName) {
        string name = heroName.ToString ();
        if (IsUnlocked (name)) return;
        if (!HasCharacter (name)) AddHeroCard (heroName, 0);
        HeroData h = Get (name);
        h.quantity = Mathf.Max (0, h.quantity - CharacterDataUtility.Instance.GetCardQuantityToUnlock (name));
        h.level = 1;
        Save ();
    }

    /// <summary>
    /// Unlocks for free every common or rare hero the player holds cards of but has not unlocked.
    /// </summary>
    public void UnlockCommonRareEntitiesInPossession () {
        foreach (HeroData h in activeData.heroes) {
            if (h.level == 0 && CharacterDataUtility.Instance.GetCharacterRarity (h.name) <= (int) Rarity.RARE) h.level = 1;
        }
        Save ();
    }
}
