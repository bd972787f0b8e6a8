using System.Collections.Generic;
using System.Linq;
using Google2u;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// The hero roster's fixed data: which heroes are released, their rarity, card art, unlock and
/// level costs, and skill ratings.
/// </summary>
public class CharacterDataUtility : MonoBehaviour {
    private static CharacterDataUtility _instance = null;
    public static CharacterDataUtility Instance { get { return _instance; } }

    [Header ("Roster")]
    [SerializeField] private List<CharacterMetadata> roster = new List<CharacterMetadata> ();
    // Cards needed to reach each level (index = level); the last index is the maximum level.
    [SerializeField] private List<int> cardQuantityToLevel = new List<int> () { 0, 0, 10, 20, 40, 80 };
    // Cards needed to unlock a hero, by rarity.
    [SerializeField] private List<int> cardQuantityToUnlock = new List<int> () { 10, 20, 40, 80 };
    [SerializeField] private List<string> skillRatings = new List<string> () { "F", "E", "D", "C", "B", "A", "S" };
    [SerializeField] private int skillPerRating = 5;

    [Header ("Art")]
    [SerializeField] private SpriteAtlas cardAtlas;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);

        // Every named hero of the roster table is released unless the inspector lists fewer.
        if (roster.Count == 0) {
            foreach (CharacterNameDB.rowIds id in System.Enum.GetValues (typeof (CharacterNameDB.rowIds))) {
                if (id == CharacterNameDB.rowIds.Null) continue;
                roster.Add (new CharacterMetadata { name = id.ToString (), cardsToUnlock = cardQuantityToUnlock[GetCharacterRarity (id.ToString ())] });
            }
        }
    }

    CharacterMetadata GetMetadata (string name) {
        return roster.FirstOrDefault (m => m.name == name);
    }

    public bool isReleased (string name) {
        return roster.Any (m => m.name == name);
    }

    public List<string> GetRosterNames () {
        return roster.Select (m => m.name).ToList ();
    }

    /// <summary>
    /// The hero's stats at a level: stronger with rarity and level; colour, super and mission
    /// skills vary along the roster.
    /// </summary>
    public Character GetBaseCharacter (string name, int level) {
        int r = GetCharacterRarity (name), i = Mathf.Max (0, roster.FindIndex (m => m.name == name));
        return new Character {
            name = name, rarity = r, level = level, race = RaceDB.rowIds.Puff,
            colorType = (ColorType) (1 + i % 5), super = (SuperAttack) (1 + i % 5),
            hp = 100 + 40 * r + 10 * level, power = 20 + 8 * r + 2 * level, defense = 5 + 2 * r + level,
            shieldPower = 10 + 5 * r, superValue = 50 + 20 * r, specialAttackTurn = 3,
            combat = 1 + r + i % 4, intel = 1 + r + (i + 1) % 4, support = 1 + r + (i + 2) % 4, medic = 1 + r + (i + 3) % 4
        };
    }

    public Sprite GetCard (CharacterNameDB.rowIds name) {
        return cardAtlas.GetSprite (name.ToString ());
    }

    /// <summary>
    /// 0 common, 1 rare, 2 epic, 3 legendary, from the card pool that holds the hero.
    /// </summary>
    public int GetCharacterRarity (string name) {
        List<List<CharacterNameDB.rowIds>> pools = new List<List<CharacterNameDB.rowIds>> () {
            GameSettings.commonCards, GameSettings.rareCards, GameSettings.epicCards, GameSettings.legendaryCards };
        for (int i = 0; i < pools.Count; i++) {
            if (pools[i].Any (id => id.ToString () == name)) return i;
        }
        return 0;
    }

    public int GetCardQuantityToLevel (int level) {
        return cardQuantityToLevel[Mathf.Clamp (level, 0, cardQuantityToLevel.Count - 1)];
    }

    public int GetCardQuantityToUnlock (string name) {
        return GetMetadata (name).cardsToUnlock;
    }

    public int maxLevel { get { return cardQuantityToLevel.Count - 1; } }

    /// <summary>
    /// True when the hero is unlocked and at the maximum level, so further cards count toward medals.
    /// </summary>
    public bool isMaxedProgress (string name) {
        return CharacterDataManager.Instance.IsUnlocked (name) && CharacterDataManager.Instance.GetCharacterLevel (name) >= maxLevel;
    }

    /// <summary>
    /// A letter grade for a skill total: every skillPerRating points is one grade up, F to S.
    /// </summary>
    public string GetRatingOfSkillLevel (int skill) {
        return skillRatings[Mathf.Clamp (skill / skillPerRating, 0, skillRatings.Count - 1)];
    }
}
