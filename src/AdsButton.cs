/*
 * Runs a rewarded-ad button with a one-hour cooldown between rewarded views. On enable it
 * subscribes to player actions, initializes Unity Ads if needed and starts a once-per-second
 * coroutine. The coroutine compares the unbiased clock with the last ad time and shows either the
 * remaining cooldown or a localized free-coins label. A tap tries AdMob first and falls back to
 * Unity Ads. Both result handlers share one success path: save the ad time, grant a random coin
 * amount, show the reward menu and report OnRewardedAds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using static PlayerActionTracker;

public class AdsButton : MonoBehaviour
{
    [SerializeField] GameObject buttonFlash;
    [SerializeField] Image icon;
    [SerializeField] private Text timerLabel;
    private TimeSpan timeSpan;

    /// <summary>
    /// Read by ShowRewardedVideo; TimerRoutine overwrites it each second, so the serialized
    /// starting value only matters before the first computation.
    /// </summary>
    [SerializeField] private bool isWatchable = true;
    [SerializeField] private DateTime lastEvent = new DateTime();

    /// <summary>
    /// One cached one-second wait shared by every yield in TimerRoutine, so no new wait object is
    /// made per tick.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(1f);
    private Coroutine timerRoutine;

    private void OnEnable()
    {
        // Paired with the removal in OnDisable so enable/disable cycles never leave more than one
        // subscription from this instance.
        PlayerActionTracker.OnPlayerAction += HandlePlayerAction;

        if(!Advertisement.isInitialized)
        {
            Advertisement.Initialize("UNITY_ADS_GAME_ID");
        }

        timerRoutine = StartCoroutine(TimerRoutine());
    }

    private void OnDisable()
    {
        PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;

        if (timerRoutine != null)
        {
            StopCoroutine(timerRoutine);
            timerRoutine = null;
        }
    }

    private void HandlePlayerAction(PlayerAction action, params string[] param)
    {
        // A rewarded view reported anywhere triggers a re-read, so the countdown restarts from the
        // stored time.
        if (action == PlayerAction.OnRewardedAds)
        {
            lastEvent = PlayerDataManager.Instance.GetLastAdEvent();
        }
    }

    IEnumerator TimerRoutine()
    {
        // The stored ad time is first read one second after enabling; until then the label keeps
        // its previous text.
        yield return delay;

        lastEvent = PlayerDataManager.Instance.GetLastAdEvent();

        while (true)
        {
            timeSpan = UnbiasedTime.Instance.Now() - lastEvent;

            // Strictly greater: at exactly one hour elapsed the button is still on cooldown.
            if (timeSpan.TotalHours > 1)
            {
                isWatchable = true;
            }
            else
            {
                isWatchable = false;
            }

            if(!isWatchable)
            {
                // Remaining seconds are one hour minus elapsed; e.g. 20 minutes after the last ad,
                // 3600 - 1200 = 2400 seconds go to the formatter with an hours/minutes pattern.
                timerLabel.text = TimeTools.ConvertSecondsToStringFormat(1 * 60 * 60 - timeSpan.TotalSeconds, "{0}h {1}m", "00");
            }
            else
            {
                timerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.FreeCoins).GetStringDataByIndex(GameManager.language).ToUpper();
            }

            yield return delay;
        }
    }

    public void ShowRewardedVideo()
    {
        if(isWatchable && AdMobManager.Instance.isAdReady)
        {
            Debug.Log("Playing AdMob Ads");
            AdMobManager.Instance.ShowVideo(HandleShowResult);
        }
        else if ((isWatchable && Advertisement.IsReady()) || Application.isEditor)
        {
            // Unity Ads is the fallback; in the editor this branch runs even on cooldown or
            // without a ready ad.
            Debug.Log("Falling back on Unity Ads");

            AudioManager.Instance.Play("event:/UI/Confirm");

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleUnityAdsShowResult;

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // Reached on cooldown, or when neither network is ready outside the editor; shows a
            // localized ad-not-available prompt with this button's icon.
            Debug.Log(string.Format("Watchable:{0} isAdMobReady:{1}", isWatchable, AdMobManager.Instance.isAdReady));
            AudioManager.Instance.Play("event:/UI/Error");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdNotAvailable).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, icon.sprite, ButtonOption.SINGLE));
        }
    }

    void HandleShowResult(bool result)
    {
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewAds);

        if (result)
        {
            Debug.Log("Video completed - Offer a reward to the player");

            // Update last ad event
            PlayerDataManager.Instance.SaveAdEvent(UnbiasedTime.Instance.Now());
            // Setting lastEvent here puts the button back on cooldown at the next timer tick.
            lastEvent = UnbiasedTime.Instance.Now();

            // Give rewards
            List<Reward> rewardsList = new List<Reward>();
            // Random.Range with int bounds excludes the upper bound, so three entries give index
            // 0, 1 or 2; the array must hold at least one entry.
            rewardsList.Add(new Reward(RewardType.COIN, GameSettings.adCoinRewards[UnityEngine.Random.Range(0, GameSettings.adCoinRewards.Length)]));
            RewardManager.Instance.InitializeAndSaveRewards(rewardsList, Rarity.COMMON, true);
            RewardManager.Instance.ShowRewardMenu(true, false);
            // Reported after SaveAdEvent, so HandlePlayerAction re-reads the newly saved time.
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnRewardedAds);
        }
        else if (!result)
        {
            // No time is saved on failure, so the cooldown is unchanged.
            Debug.LogWarning("Video failed to show");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdFailed).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, icon.sprite, ButtonOption.SINGLE));
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFailedAds);
        }
    }

    void HandleUnityAdsShowResult(ShowResult result)
    {
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewAds);

        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");

            // Update last ad event
            PlayerDataManager.Instance.SaveAdEvent(UnbiasedTime.Instance.Now());
            lastEvent = UnbiasedTime.Instance.Now();

            // Give rewards
            List<Reward> rewardsList = new List<Reward>();
            rewardsList.Add(new Reward(RewardType.COIN, GameSettings.adCoinRewards[UnityEngine.Random.Range(0, GameSettings.adCoinRewards.Length)]));
            RewardManager.Instance.InitializeAndSaveRewards(rewardsList, Rarity.COMMON, true);
            RewardManager.Instance.ShowRewardMenu(true, false);
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnRewardedAds);
        }
        else if (result == ShowResult.Skipped)
        {
            // Skipped and Failed both leave the cooldown untouched and differ only in prompt text
            // and reported action.
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdSkipped).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, icon.sprite, ButtonOption.SINGLE));
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnSkippedAds);
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogWarning("Video failed to show");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdFailed).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, icon.sprite, ButtonOption.SINGLE));
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFailedAds);
        }
    }
}
