/*
 * Shows a mission's title, scaled level and status, and works out from the active party's running
 * missions whether the mission is free, under way with a countdown, or ready to claim. A claim
 * removes the mission and its heroes from the party, saves the party, rolls against the stored
 * success rate, and then refreshes this row and the hero collection.
 */
using System.Collections.Generic;
using Google2u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mission list. A press opens a free mission's details or claims a finished one.
/// Sorts finished missions first, then free, then under way, each by id.
/// </summary>
public class MissionEntry : MonoBehaviour, System.IComparable<MissionEntry>
{
    [Header("References")]
    public Text titleLabel;
    public Text levelLabel;
    public Text statusLabel;

    [HideInInspector]
    public MissionState missionState;
    private MissionData missionData;

    public void RenderEntry(MissionData data)
    {
        missionData = data;
        RefreshEntry();
    }

    public void RefreshEntry()
    {
        titleLabel.text = missionData.title;
        // The level is the rounded difficulty multiplier. Difficulty 1 at player level 16 gives 1
        // + 15/10 = 2.5, which shows as LV2 because Mathf.RoundToInt rounds halves to even.
        levelLabel.text = string.Format("LV{0}", Mathf.RoundToInt(missionData.GetDifficultyScalingMultiplier()));

        // Reset first, so a mission with no matching entry in the active list reads as free with
        // an empty status.
        missionState = MissionState.INACTIVE;
        statusLabel.text = string.Empty;
        List<ActiveMissionData> active = PartyDataManager.Instance.GetActivePartyData().activeMissionsList;
        for (int i = 0; i < active.Count; i++)
        {
            if (active[i].missionId == missionData.id)
            {
                // Seconds left are the duration in seconds minus the time since the stored start.
                // A 60-minute mission started 3000 s ago has 600 s left; at 0 or below it counts
                // as complete.
                double left = missionData.durationMinutes * 60 - (UnbiasedTime.Instance.Now() - TimeTools.ConvertStringToDateTime(active[i].startTime)).TotalSeconds;
                missionState = left > 0 ? MissionState.ACTIVE : MissionState.COMPLETE;
                statusLabel.text = left > 0 ? TimeTools.ConvertSecondsToStringFormat(left, "{0}:{1}:{2}", "00")
                    : UIDB.Instance.GetRow(UIDB.rowIds.ClaimNow).GetStringDataByIndex(GameManager.language).ToUpper();
            }
        }
    }

    public void Press()
    {
        // Recomputed on each press, so a countdown that ran out after the last redraw lets the
        // claim go through.
        RefreshEntry();
        if (missionState == MissionState.INACTIVE)
        {
            AudioManager.Instance.Play("event:/UI/Confirm");
            MenuEventManager.Instance.ShowMenu("MissionDetailsMenu");
            MissionDetailsManager.Instance.RenderMissionDetails(this, missionData, missionData.title);
        }
        else if (missionState == MissionState.COMPLETE)
        {
            Claim();
        }
        else
        {
            AudioManager.Instance.Play("event:/UI/Error");
        }
    }

    /// <summary>
    /// Brings the heroes back and, when the roll falls under the deployed success rate, grants
    /// the mission's coins and exp through the reward menu.
    /// </summary>
    private void Claim()
    {
        PartyData party = PartyDataManager.Instance.GetActivePartyData();
        // Looked up before the RemoveAll calls, because its successRate is still needed for the
        // roll after the entry leaves the list.
        ActiveMissionData active = party.activeMissionsList.Find(m => m.missionId == missionData.id);
        party.activeMissionsList.RemoveAll(m => m.missionId == missionData.id);
        party.heroesInMissionsList.RemoveAll(h => h.missionId == missionData.id);
        PartyDataManager.Instance.SaveNewParty(party);

        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewMissionResults);
        // Random.value lies in 0..1, so a successRate of 75 succeeds when the roll falls under 75,
        // about three times in four.
        if (Random.value * 100f < active.successRate)
        {
            RewardManager.Instance.InitializeAndSaveRewards(new List<Reward> { new Reward(RewardType.COIN, missionData.coinReward), new Reward(RewardType.EXP, missionData.expReward) }, Rarity.COMMON);
            RewardManager.Instance.ShowRewardMenu();
        }
        else
        {
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                PromptsDB.Instance.GetRow(PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
                PromptsDB.Instance.GetRow(PromptsDB.rowIds.MissionFailed).GetStringDataByIndex(GameManager.language)));
        }
        RefreshEntry();
        HeroPanelManager.Instance.RefreshCollection(RefreshMode.ALL);
    }

    public int CompareTo(MissionEntry other)
    {
        if (other == null) return -1;
        int rank = Rank(missionState) - Rank(other.missionState);
        return rank != 0 ? rank : missionData.id.CompareTo(other.missionData.id);
    }

    static int Rank(MissionState state)
    {
        // Complete ranks 0, free 1, under way 2 and anything else 3. CompareTo breaks ties by the
        // lower id.
        return state == MissionState.COMPLETE ? 0 : state == MissionState.INACTIVE ? 1 : state == MissionState.ACTIVE ? 2 : 3;
    }
}
