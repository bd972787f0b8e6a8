using System.Collections.Generic;
using Google2u;
using UnityEngine;

/// <summary>
/// The game's tuning values. They are static so every scene reads the same ones; the component
/// only marks that the settings object is in the scene (GameSettings.Instance).
/// </summary>
public class GameSettings : MonoBehaviour
{
    private static GameSettings _instance = null;
    public static GameSettings Instance { get { return _instance; } }

    // Version
    public static string versionCode = "1.7";
    public static string googleStorePage = "https://play.google.com/store/apps/details?id=com.hexpods.game";

    // Stamina
    public static int maxStamina = 30;
    public static int secondsPerStaminaGain = 360;
    public static int maxSpecialStamina = 5;
    public static int secondsPerSpecialStaminaGain = 3600;

    // Progress Gates
    public static int dailyRewardsCheckAtProgress = 3;
    public static int allowEventAtProgress = 8;
    public static int preventReturningToMenuBeforeProgress = 2;

    // Hero Card Pools
    // Every hero here is released. A legendary chest draws 3 common, 2 rare, 2 epic and 1 legendary
    // distinct heroes and an epic chest 5 commons, so the pools hold at least that many.
    public static List<CharacterNameDB.rowIds> commonCards = new List<CharacterNameDB.rowIds> {
        CharacterNameDB.rowIds.Buddy, CharacterNameDB.rowIds.Chloe, CharacterNameDB.rowIds.Sparky,
        CharacterNameDB.rowIds.Cluck, CharacterNameDB.rowIds.Hurg, CharacterNameDB.rowIds.Scorch };
    public static List<CharacterNameDB.rowIds> rareCards = new List<CharacterNameDB.rowIds> {
        CharacterNameDB.rowIds.Boaris, CharacterNameDB.rowIds.Bubbles };
    public static List<CharacterNameDB.rowIds> epicCards = new List<CharacterNameDB.rowIds> {
        CharacterNameDB.rowIds.Ziggee, CharacterNameDB.rowIds.Vicky };
    public static List<CharacterNameDB.rowIds> legendaryCards = new List<CharacterNameDB.rowIds> {
        CharacterNameDB.rowIds.Sbammuz };
    public static int cardsToMedalCost = 10;

    // Chests
    // Cards a chest gives, by hero rarity: common, rare, epic, legendary.
    public static int commonChestCost = 100;
    public static List<int> commonChestRewards = new List<int> { 8, 0, 0, 0 };
    public static int rareChestCost = 50;
    public static List<int> rareChestRewards = new List<int> { 12, 4, 0, 0 };
    public static int epicChestCost = 150;
    public static List<int> epicChestRewards = new List<int> { 20, 8, 2, 0 };
    public static int legendaryChestCost = 400;
    public static List<int> legendaryChestRewards = new List<int> { 30, 12, 6, 2 };

    // Shop
    public static int[] coinShopAmount = { 1000, 5000, 12000 };
    public static int[] coinShopCosts = { 10, 45, 100 };
    public static int[] crystalShopAmount = { 50, 120, 300, 650, 1400, 4000 };
    public static List<Reward> ziggeeBundle = new List<Reward> {
        new Reward (RewardType.COIN, 5000), new Reward (RewardType.CRYSTAL, 200),
        new Reward (CharacterNameDB.rowIds.Ziggee, 20, false) };
    public static List<Reward> vickyBundle = new List<Reward> {
        new Reward (RewardType.COIN, 5000), new Reward (RewardType.CRYSTAL, 200),
        new Reward (CharacterNameDB.rowIds.Vicky, 20, false) };

    // Rewards
    public static int[] adCoinRewards = { 100, 150, 200, 250 };
    public static int hoursBetweenSpins = 8;
    public static int minShiftyCoinsAmount = 5;
    public static int maxShiftyBlockRewardAmount = 16;
    public static int hiddenStuffLocationsCount = 12;

    // Combat
    public static int reviveCrystalCost = 10;
    public static int dominanceMaxDamage = 500;

    // Events
    public static bool forceEventOn = false;
    public static bool mobBossEnabled = true;
    public static bool dontAllowMobBoss = false;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }
}
