using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quick loot of a campaign level: coins rolled after each win, given on the level's next win
/// and kept across restarts.
/// </summary>
public class QuickLootRewardDataManager : MonoBehaviour
{
    private static QuickLootRewardDataManager _instance = null;
    public static QuickLootRewardDataManager Instance { get { return _instance; } }

    [Header("Coins")]
    [SerializeField] private int baseCoins = 50;
    [SerializeField] private int coinsPerChapter = 25;
    [SerializeField] private float maxBonus = 0.5f;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    string Key(int chapterIndex, int levelIndex)
    {
        return string.Format("QuickLoot{0}-{1}", chapterIndex, levelIndex);
    }

    /// <summary>
    /// A level with no roll yet gets one now.
    /// </summary>
    public List<Reward> GetQuickLootRewardForLevel(int chapterIndex, int levelIndex)
    {
        if (!PlayerPrefs.HasKey(Key(chapterIndex, levelIndex)))
            GenerateQuickLootReward(chapterIndex, levelIndex);

        return new List<Reward>() { new Reward(RewardType.COIN, PlayerPrefs.GetInt(Key(chapterIndex, levelIndex))) };
    }

    public void GenerateQuickLootReward(int chapterIndex, int levelIndex)
    {
        int coins = baseCoins + coinsPerChapter * chapterIndex;
        PlayerPrefs.SetInt(Key(chapterIndex, levelIndex), Mathf.RoundToInt(coins * (1f + Random.Range(0f, maxBonus))));
    }
}
