using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player level-up popup: raises the level when the experience allows it, shows the new level
/// and its reward, and grants that reward through the reward screen when claimed.
/// </summary>
public class LevelUpManager : MonoBehaviour {
    private static LevelUpManager _instance = null;
    public static LevelUpManager Instance { get { return _instance; } }

    [Header ("Popup")]
    [SerializeField] private GameObject levelUpPanel;
    [SerializeField] private Text levelLabel;
    [SerializeField] private Text rewardLabel;
    [SerializeField] private Image rewardIcon;

    private Reward levelUpReward;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public bool canPlayerLevelUp { get { return PlayerDataManager.Instance.canPlayerLevelUp; } }

    public void ShowPlayerLevelUp () {
        PlayerDataManager.Instance.SavePlayerLevel (1, false);
        int level = PlayerDataManager.Instance.GetPlayerLevel ();
        levelUpReward = PlayerDataManager.Instance.GetLevelUpReward (level);
        levelLabel.text = level.ToString ();
        rewardLabel.text = string.Format ("x{0}", levelUpReward.quantity);
        rewardIcon.sprite = LootDataUtility.Instance.GetRewardIcon (levelUpReward);
        levelUpPanel.SetActive (true);
    }

    /// <summary>
    /// The popup's button: closes it and opens the reward screen with the level's reward. Closing
    /// that screen checks for a further level-up.
    /// </summary>
    public void ClaimLevelUpReward () {
        levelUpPanel.SetActive (false);
        RewardManager.Instance.InitializeAndSaveRewards (new List<Reward> () { levelUpReward }, Rarity.COMMON, true);
        RewardManager.Instance.ShowRewardMenu ();
    }
}
