/*
 * Init binds one tier of the Mob Boss reward list by index and fills its labels. It shows the
 * claim button only while the tier is unclaimed and the total score meets its threshold.
 * ClaimPrize marks the tier in the player's saved list, swaps the button for the claimed mark and
 * grants the prize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One prize tier in the Mob Boss menu: its threshold and reward, claimable once the global total
/// reaches the threshold, and only once (recorded in the player's claimed prize tiers).
/// </summary>
public class PrizeTier : MonoBehaviour
{
    [Header("Labels")]
    public Text thresholdLabel;
    public Text rewardLabel;

    [Header("State")]
    public Button claimButton;
    public GameObject claimedMark;

    int index;
    MobBossData.Prize prize;

    /// <summary>
    /// The listener is added on enable and removed on disable, so re-enabling does not stack
    /// duplicate ClaimPrize calls.
    /// </summary>
    void OnEnable()
    {
        claimButton.onClick.AddListener(ClaimPrize);
    }

    void OnDisable()
    {
        claimButton.onClick.RemoveListener(ClaimPrize);
    }

    public void Init(int _index, MobBossData data, int totalScore)
    {
        index = _index;
        prize = data.rewardList[index];

        // Format "#,0" groups thousands with the current culture's separator, e.g. 12500 shows as
        // 12,500.
        thresholdLabel.text = prize.threshold.ToString("#,0");
        rewardLabel.text = string.Format("x{0}", prize.reward.quantity);

        bool claimed = IsClaimed();
        claimedMark.SetActive(claimed);
        // Example: a threshold of 1000 with totalScore 999 hides the button, and 1000 shows it.
        claimButton.gameObject.SetActive(!claimed && totalScore >= prize.threshold);
    }

    bool IsClaimed()
    {
        return PlayerDataManager.Instance.GetClaimedPrizeTiers()[index];
    }

    public void ClaimPrize()
    {
        // Stops a repeat claim and a click made while the button is hidden.
        if (IsClaimed() || !claimButton.gameObject.activeSelf)
            return;

        AudioManager.Instance.Play("event:/UI/Confirm");

        List<bool> claimedTiers = PlayerDataManager.Instance.GetClaimedPrizeTiers();
        claimedTiers[index] = true;
        // The tier is saved as claimed before the reward is granted.
        PlayerDataManager.Instance.SaveClaimedPrizeTier(claimedTiers);

        claimButton.gameObject.SetActive(false);
        claimedMark.SetActive(true);

        RewardManager.Instance.InitializeAndSaveRewards(new List<Reward>() { prize.reward }, Rarity.COMMON, true);
        RewardManager.Instance.ShowRewardMenu(true, false);
    }
}
