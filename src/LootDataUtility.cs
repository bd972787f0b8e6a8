using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Icons and display names of loot, coins, crystals and of any reward.
/// </summary>
public class LootDataUtility : MonoBehaviour {
    private static LootDataUtility _instance = null;
    public static LootDataUtility Instance { get { return _instance; } }

    [Header ("Art")]
    [SerializeField] private SpriteAtlas lootAtlas;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public Sprite GetIcon (Loot loot) {
        return lootAtlas.GetSprite (loot.ToString ());
    }

    public Sprite GetCoinIcon () {
        return lootAtlas.GetSprite ("HexCoin");
    }

    public Sprite GetCrystalIcon () {
        return lootAtlas.GetSprite ("HexCrystal");
    }

    /// <summary>
    /// The loot's name in words: StickyStuff reads "Sticky Stuff".
    /// </summary>
    public string GetLootDisplayName (Loot loot) {
        return Regex.Replace (loot.ToString (), "(?<=[a-z])(?=[A-Z])", " ");
    }

    /// <summary>
    /// The icon a reward card or popup shows for a reward.
    /// </summary>
    public Sprite GetRewardIcon (Reward reward) {
        switch (reward.rewardType) {
            case RewardType.COIN: return GetCoinIcon ();
            case RewardType.CRYSTAL: return GetCrystalIcon ();
            case RewardType.LOOT: return GetIcon (reward.loot);
            case RewardType.HERO: return CharacterDataUtility.Instance.GetCard (reward.heroName);
            default: return lootAtlas.GetSprite (reward.rewardType.ToString ());
        }
    }
}
