/*
 * Shows the mob boss event screen: boss portrait, a countdown to the event end, the shared total
 * damage and a row of prize tiers, plus a Play button that starts the event level.
 * RenderMobBossMenu copies the event data, level and score from MobBossManager, builds the tiers
 * once, then asks the manager for a fresh leaderboard total and re-initializes the tiers when it
 * arrives. A one-second coroutine keeps the countdown current and disables Play when time runs
 * out. Button listeners are added in OnEnable and removed in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System;

public class MobBossMenu : MonoBehaviour {
    public static MobBossMenu Instance { get; private set; }

    /// <summary>
    /// Keeps the first instance in Instance and destroys the game object of any later copy.
    /// </summary>
    void Awake() {
        if(Instance == null) {
            Instance = this;
        }
        //if exists instance destroy gameobject
        if (Instance != this) {
            Destroy(gameObject);
        }
    }

    private void OnEnable() {
        damageInfoButton.onClick.AddListener(ShowDamageInfo);
        prizeInfoButton.onClick.AddListener(ShowPrizeInfo);
        backButton.onClick.AddListener(CloseMenu);
        playButton.onClick.AddListener(PlayLevel);
    }

    private void OnDisable() {
        damageInfoButton.onClick.RemoveListener(ShowDamageInfo);
        prizeInfoButton.onClick.RemoveListener(ShowPrizeInfo);
        backButton.onClick.RemoveListener(CloseMenu);
        playButton.onClick.RemoveListener(PlayLevel);
    }

    /// <summary>
    /// Order matters: StartCountdown calls StopAllCoroutines, so it must run before
    /// RefreshPrizeTiers starts RepositionContent, or the scroll coroutine would be stopped.
    /// </summary>
    public void RenderMobBossMenu(bool? _isPostCombat = false) {
        
        Debug.Log("Rendering Mob Boss Menu");

        // WaitForSeconds uses scaled time, so if timeScale were left at 0 the countdown's
        // one-second wait would never finish.
        Time.timeScale = 1;
        mobBossData = MobBossManager.Instance.eventData;
        levelData = MobBossManager.Instance.levelData;
        mobBossScore = MobBossManager.Instance.mobTotalScore;

        StartCountdown();
        // The "#,#" format writes nothing for 0, which is why the check below puts "0" in the
        // label; 1234567 gives 1,234,567.
        totalDamageLabel.text = mobBossScore.ToString("#,#");
        if (totalDamageLabel.text == string.Empty) {
            totalDamageLabel.text = "0";
        }
        bossImage.sprite = Resources.Load<Sprite>("BossPortraits/" + mobBossData.bossName);

        CreatePrizeTiers();
        RefreshPrizeTiers();

        // Passing true hides the Play button's parent object, as after combat.
        playButton.transform.parent.gameObject.SetActive(!(bool)_isPostCombat);
        
        // Only Active allows play; Outdated, PostGame and Inactive still show the menu but with
        // Play disabled.
        bool isEventActive = MobBossManager.Instance.state == MobBossEventStatus.Active;
        playButton.interactable = isEventActive;

        BusyScreen.Instance.Hide();
        MenuEventManager.Instance.ShowMenu("MobBossMenu");
        // Runs last, once the menu is visible; it blanks the label until the leaderboard answers.
        RetrieveNewMobTotalScore();
    }

    /// <summary>
    /// Tiers are instantiated only while the list is empty, one per reward of the event loaded at
    /// that time, and later renders reuse them. Each clone is activated itself, so deactivating the
    /// template afterwards only hides the template.
    /// </summary>
    void CreatePrizeTiers() {

        if (prizeTiers.Count == 0) {
            for (int i = 0; i < mobBossData.rewardList.Count; i++) {
                GameObject prizeTier = Instantiate(prizeTemplate, contentRoot.transform);
                prizeTiers.Add(prizeTier.GetComponent<PrizeTier>());
                prizeTier.name = "PrizeTier" + i;
                prizeTier.SetActive(true);
            }
            prizeTemplate.SetActive(false);
        }
    }
    
    /// <summary>
    /// Re-initializes every tier with its index, the event data and the current score, then
    /// repositions the scroll row.
    /// </summary>
    public void RefreshPrizeTiers() {
        for (int i = 0; i < prizeTiers.Count; i++) {
            prizeTiers[i].Init(i, mobBossData, mobBossScore);
        }

        StartCoroutine(RepositionContent());
    }

    IEnumerator RepositionContent() {

        // Waits one frame so the claim buttons reflect the Init calls just made before they are
        // read.
        yield return null;

        // Scrolls to the first tier with a visible claim button, or to the last tier if none has
        // one. The offset uses index minus one to leave the previous tier in view, and stays at the
        // start for the first tier. For example, tier 3 with 200-wide tiers gives x = -400.
        int latestUnlock = prizeTiers.Count - 1;

        for (int i = 0; i < prizeTiers.Count; i++) {
            if (prizeTiers[i].claimButton.gameObject.activeSelf) {
                latestUnlock = i;
                break;
            }
        }

        Vector3 newPos = contentRoot.position;
        newPos.x = -Mathf.Abs(prizeTemplate.GetComponent<RectTransform>().rect.width) * Mathf.Max(latestUnlock - 1, 0);
        contentRoot.position = newPos;
    }

    public void ShowErrorAndQuit(string message) {

        BusyScreen.Instance.Hide();
        MenuEventManager.Instance.HideMenu("MobBossMenu", false);

        GenericPromptData data = new GenericPromptData(
           Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
           message,
           null,
           null,
           PopUpColor.RED,
           ButtonOption.SINGLE,
           null);
        GenericPromptManager.Instance.ShowGenericPromptMenu(data, false);
    }

    /// <summary>
    /// The manager also stores the new total in mobTotalScore; here it is kept locally and
    /// formatted with "#,0", which shows 0 for zero. On failure the manager shows the error prompt
    /// after this callback sets the label.
    /// </summary>
    void RetrieveNewMobTotalScore() {

        totalDamageLabel.text = string.Empty;
        MobBossManager.Instance.RequestGlobalLeaderboardData((success, mobTotalScore) => {

            if (success) {
                mobBossScore = mobTotalScore;
                totalDamageLabel.text = mobTotalScore.ToString("#,0");
                RefreshPrizeTiers();
            }
            else {
                totalDamageLabel.text = "NETWORK ERROR";
            }
        });
    }

    //===============
    //Countdown Event
    //===============
	void StartCountdown() {
        // The localized template takes days, hours, minutes and seconds as arguments 0 to 3.
        // Stopping all coroutines first keeps a second render from running two countdowns.
        localizedCountdownText = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.EventEnd).GetStringDataByIndex(GameManager.language);
        nextReset = TimeTools.ConvertStringToDateTime(mobBossData.endDate);
		StopAllCoroutines();
		StartCoroutine(CountdownRoutine());
    }

    IEnumerator CountdownRoutine() {

		bool count = true;
		while (count) {

			// Counts against ServerTime's current value each second. Example: 1 day, 2 h, 3 min
			// and 4 s left gives the arguments 1, 2, 3 and 4. Once no time is left, the label
			// switches to the localized EventEnded text, Play is disabled and the loop ends after
			// one more wait.
			TimeSpan timeSpanUntilReset = nextReset - ServerTime.Instance.now;
			if (timeSpanUntilReset.TotalSeconds > 0) {
				timerLabel.text = string.Format(localizedCountdownText, timeSpanUntilReset.Days, timeSpanUntilReset.Hours, timeSpanUntilReset.Minutes, timeSpanUntilReset.Seconds);

            } else {
				count = false;
				timerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.EventEnded).GetStringDataByIndex(GameManager.language);
                playButton.interactable = false;
            }

			// delay is a single cached WaitForSeconds reused on every tick.
			yield return delay;
		}
		StopAllCoroutines();
	}

    string localizedCountdownText;
    MobBossData mobBossData;
    LevelData levelData;
    int mobBossScore;

    void ShowDamageInfo() {

        // Shows the busy screen while PlayFab returns the player's own MobScore statistic; both
        // callbacks hide it again.
        AudioManager.Instance.Play("event:/UI/Confirm");
        BusyScreen.Instance.Show();
        GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest() {
            StatisticNames = new List<string>() { "MobScore" }
        };
        PlayFabClientAPI.GetPlayerStatistics(request, obj => {
            BusyScreen.Instance.Hide();
            // The prompt appears only if the player already has a MobScore statistic.
            foreach (var eachEventStat in obj.Statistics) {
                if (eachEventStat.StatisticName == "MobScore") {

                    GenericPromptData data = new GenericPromptData(
                        string.Empty,
                        Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.ContributionInfo).GetStringDataByIndex(GameManager.language),
                        eachEventStat.Value.ToString(),
                        PopUpColor.BLUE,
                        null,
                        ButtonOption.SINGLE,
                        null);
                    GenericPromptManager.Instance.ShowGenericPromptMenu(data, false);
                }
            }

        }, obj => {
            BusyScreen.Instance.Hide();
            ShowErrorAndQuit(obj.ErrorMessage);
        });
        
    }

    void ShowPrizeInfo() {
        AudioManager.Instance.Play("event:/UI/Confirm");    
    }

    /// <summary>
    /// Hides the menu and hands combat setup the level that the manager loaded, as copied at render
    /// time.
    /// </summary>
    void PlayLevel() {

        AudioManager.Instance.Play("event:/UI/Confirm");
        StopAllCoroutines();

        MenuEventManager.Instance.HideMenu("MobBossMenu");
        EventCombatSetupManager.Instance.InitializeCombatSetup(levelData);
    }

    /// <summary>
    /// Reloads the current scene by its build index.
    /// </summary>
    void RetryLevel() {
        AudioManager.Instance.Play("event:/UI/Confirm");
        StopAllCoroutines();

        MenuEventManager.Instance.HideMenu("MobBossMenu");
        TransitionManager.Instance.TransitionOut(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Leaves for the scene named Menu.
    /// </summary>
    void ReturnToMenu() {
        AudioManager.Instance.Play("event:/UI/Confirm");
        StopAllCoroutines();

        MenuEventManager.Instance.HideMenu("MobBossMenu");
        TransitionManager.Instance.TransitionOut("Menu");
    }

    /// <summary>
    /// Stops the countdown and any scroll coroutine before hiding the menu with the back sound.
    /// </summary>
    void CloseMenu() {
        StopAllCoroutines();

        AudioManager.Instance.Play("event:/UI/Back");
        MenuEventManager.Instance.HideMenu("MobBossMenu");
    }

    public Text timerLabel;
    public Image bossImage;
    public Text totalDamageLabel; 
    public GameObject prizeTemplate;
    public RectTransform contentRoot;
    /// <summary>
    /// Filled by CreatePrizeTiers; if the list already holds entries from the Inspector, no new
    /// tiers are made.
    /// </summary>
    public List<PrizeTier> prizeTiers;
    public Button damageInfoButton;
    public Button prizeInfoButton;
    public Button playButton;
    public Button backButton;

    /// <summary>
    /// The event end time, parsed from mobBossData.endDate in StartCountdown.
    /// </summary>
    private DateTime nextReset = default(DateTime);
    private WaitForSeconds delay = new WaitForSeconds(1f);
}
