/*
 * Offers a rewarded ad that submits the current combat score to MobBossManager and reports it
 * doubled. The root is shown on enable only when Unity Ads is initialized and AdMob has an ad
 * ready. A tap logs the match session and shows AdMob, then Unity Ads as fallback. In the editor
 * it instead simulates a successful view after 15 seconds. Success hides the root; skipped or
 * failed views show a localized prompt and report the outcome.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using static PlayerActionTracker;

public class ScoreDoublerButton : MonoBehaviour {

    /// <summary>
    /// Object toggled to show or hide the offer; deactivated after a successful view.
    /// </summary>
    public GameObject root;

    private void OnEnable()
    {
        // Checked only here, so an ad becoming ready later does not reveal the root until this
        // component is enabled again.
        if (!Advertisement.isInitialized || !AdMobManager.Instance.isAdReady)
        {
            root.SetActive(false);
        }
        else
        {
            root.SetActive(true);
        }
    }

    public void ShowRewardedVideo()
    {
        // Outside the editor AdMob is preferred; the match session is logged before any ad is
        // shown.
        if (!Application.isEditor && AdMobManager.Instance.isAdReady)
        {
            Debug.Log("Playing AdMob Ads");
            MobBossManager.Instance.LogMatchSession();
            AdMobManager.Instance.ShowVideo(HandleShowResult);
        }
        else if (!Application.isEditor && Advertisement.IsReady())
        {
            Debug.Log("Falling back on Unity Ads");
            MobBossManager.Instance.LogMatchSession();
            AudioManager.Instance.Play("event:/UI/Confirm");

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleUnityAdsShowResult;

            Advertisement.Show("rewardedVideo", options);
        }
        else if(Application.isEditor)
        {
            MobBossManager.Instance.LogMatchSession();

            AudioManager.Instance.Play("event:/UI/Confirm");
            BusyScreen.Instance.Show();
            // Invoke runs on scaled time, so forcing timeScale to 1 lets the 15-second wait finish
            // even if the game was paused.
            Time.timeScale = 1;


            // Calls TestResult by name after 15 seconds; renaming that method silently breaks this
            // call.
            Invoke("TestResult", 15);
        }
        else
        {
            // Reached outside the editor when neither network is ready; the prompt is shown
            // without an icon.
            Debug.Log(string.Format("isAdMobReady:{0}", AdMobManager.Instance.isAdReady));
            AudioManager.Instance.Play("event:/UI/Error");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdNotAvailable).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, null, ButtonOption.SINGLE));
        }
    }

    void TestResult()
    {
        BusyScreen.Instance.Hide();
        // Feeds the same success path an AdMob completion takes.
        HandleShowResult(true);
    }

    void HandleShowResult(bool result)
    {
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewAds);

        if (result)
        {
            Debug.Log("Video completed - Offer a reward to the player");

            // The current score is submitted while the tracker receives twice that value as text;
            // e.g. a score of 150 submits 150 and reports "300".
            MobBossManager.Instance.SubmitScore(CombatManager.Instance.score);
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnMobBossScoreDoubled, (CombatManager.Instance.score * 2).ToString());

            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnRewardedAds);

            // Hiding the root after a success keeps the offer from being taken twice.
            root.SetActive(false);
        }
        else if (!result)
        {
            Debug.LogWarning("Video failed to show");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdFailed).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, null, ButtonOption.SINGLE));
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFailedAds);
        }
    }

    void HandleUnityAdsShowResult(ShowResult result)
    {
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewAds);

        // Finished repeats the AdMob success steps; Skipped and Failed show different prompt text
        // and report different actions.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");

            MobBossManager.Instance.SubmitScore(CombatManager.Instance.score);
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnMobBossScoreDoubled, (CombatManager.Instance.score * 2).ToString());

            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnRewardedAds);

            root.SetActive(false);
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdSkipped).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, null, ButtonOption.SINGLE));
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnSkippedAds);
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogWarning("Video failed to show");

            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(),
                 Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.AdFailed).GetStringDataByIndex(GameManager.language), null, PopUpColor.VIOLET, null, ButtonOption.SINGLE));
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFailedAds);
        }
    }

    
}
