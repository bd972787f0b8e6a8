/*
 * Plain serializable profile holding resources, stamina, progression, event, timer, shop, daily
 * reward, Enigmatron, hunt and ad-consent values. Header attributes only group fields in the
 * Inspector. Strings default to string.Empty rather than null, and every list starts empty.
 */
using System.Collections.Generic;

/// <summary>
/// The player's profile as saved to disk and to the cloud by PlayerDataManager.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int transactions;

    /// <summary>
    /// Header is written as UnityEngine.Header in full because this file imports only
    /// System.Collections.Generic.
    /// </summary>
    [UnityEngine.Header("Resources")]
    public int gold;
    public int crystals;
    public int keys;
    public int playerExp;
    /// <summary>
    /// A new profile begins at level 1, not 0.
    /// </summary>
    public int playerLevel = 1;
    public int progress;

    [UnityEngine.Header("Stamina")]
    public int stamina = 30;
    public int specialStamina = 5;
    public int maxStamina = 30;
    public string lastStaminaEvent = string.Empty;
    public string lastSpecialStaminaEvent = string.Empty;

    [UnityEngine.Header("Progression")]
    public List<bool> mainTriggers = new List<bool> ();
    public List<bool> starRewardClaimed = new List<bool> ();
    public List<ChapterStars> chapterStars = new List<ChapterStars> ();

    [UnityEngine.Header("Events")]
    public int eventProgress;
    public string lastEventName = string.Empty;
    public string lastMobBoss = string.Empty;
    /// <summary>
    /// Starts empty, so reading a tier by index fails until the list holds at least that many
    /// entries.
    /// </summary>
    public List<bool> claimedPrizeTiers = new List<bool> ();
    public List<int> eventItemsPurchased = new List<int> ();

    [UnityEngine.Header("Timers")]
    public string lastPeriodicRewardEvent = string.Empty;
    public string lastAdEvent = string.Empty;
    public string lastDailyAnalyticsEvent = string.Empty;
    public string lastFortuneWheelEvent = string.Empty;
    public bool freeSpin;

    [UnityEngine.Header("Shop")]
    public string promoStartTime = string.Empty;
    public bool promoBegan;
    public int chestsPurchased;
    public bool facebookVisited;
    public string lastDailyCardsEvent = string.Empty;
    public List<string> currentDailyCards = new List<string> ();
    public int commonDailyCardsPurchased;
    public int rareDailyCardsPurchased;
    public int epicDailyCardsPurchased;

    [UnityEngine.Header("Daily Rewards")]
    public string lastDailyRewardEvent = string.Empty;
    public List<Reward> dailyRewardsData = new List<Reward> ();
    public int dailyRewardsClaimed;

    [UnityEngine.Header("Enigmatron")]
    public string lastEnigmatronEvent = string.Empty;
    public List<Reward> enigmatronData = new List<Reward> ();
    public int enigmatronRolled;

    [UnityEngine.Header("Hidden Stuff Hunt")]
    public string lastHiddenStuffHuntEvent = string.Empty;
    public List<HiddenStuff> hiddenStuffs = new List<HiddenStuff> ();
    public bool hasClaimedHuntBonus;

    [UnityEngine.Header("Ads")]
    public bool hasAskedForConsent;
    public bool hasPersonalizedAds;
}
