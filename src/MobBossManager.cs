/*
 * Tracks whether the timed mob boss event is running and handles its PlayFab calls. After login,
 * and every ten minutes once the menu scene loads, CheckEventState reads the event JSON from title
 * data and loads the event's level. It then sets the state to Inactive, Outdated, Active or
 * PostGame and raises OnEnableEvent or OnDisableEvent for listeners. During an endless boss match,
 * combat start logs a random match ID through Cloud Script, and the finished run submits its score
 * under that same ID. RequestGlobalLeaderboardData fetches the shared total score that the menu
 * shows.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;

public class MobBossManager : MonoBehaviour {
    public static MobBossManager Instance { get; private set; }

    /// <summary>
    /// Keeps the first instance in Instance and destroys the game object of any later copy.
    /// </summary>
    void Awake() {        
        if (Instance == null) {
            Instance = this;
        }
        //if exists instance destroy gameobject
        if (Instance != this) {
            Destroy(gameObject);
        }

        // Starts with an empty LevelData so levelData is not null before CheckEventState replaces
        // it with the event's asset.
        levelData = new LevelData();
    }

    private void OnEnable() {

        // Logging in triggers an immediate event check, and player actions drive the periodic
        // checks, match logging and score submission; OnDisable removes both handlers.
        PlayFabManager.OnPlayerLoggedIn += CheckEventState;
        PlayerActionTracker.OnPlayerAction += HandlePlayerAction;
    }

    private void OnDisable() {
        PlayFabManager.OnPlayerLoggedIn -= CheckEventState;
        PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
    }

    private void HandlePlayerAction(PlayerAction action, string[] param) {

        switch (action) {

            case PlayerAction.OnLoadedMenuScene: //Run When Menu is Loaded
                // InvokeRepeating finds the method by its name string, so renaming CheckEventState
                // would stop the periodic check without an error. Cancelling first keeps a menu
                // reload from stacking a second repeating timer.
                CancelInvoke("CheckEventState"); //Cancel any currently running CheckEvent
                InvokeRepeating("CheckEventState", 0.1f, 600f); //Check every 10 minutes
                break;

            case PlayerAction.OnCombatStart:
                // Only matches whose level has the MobBossEndless play type get a match ID logged
                // or a score submitted; the same actions from other modes are ignored.
                if (SpawnManager.Instance.levelData.gamePlayType == GamePlayType.MobBossEndless) {
                    LogMatchSession();
                }
                break;

            case PlayerAction.OnFinishEndlessMode:
                if (SpawnManager.Instance.levelData.gamePlayType == GamePlayType.MobBossEndless) {
                    // The final score arrives as the first action parameter, in text form, and is
                    // parsed to an int.
                    SubmitScore(int.Parse(param[0]));
                }
                break;
        }
    }

    /// <summary>
    /// True only when the device reports some network reachability and PlayFab login has completed;
    /// otherwise CheckEventState does nothing and the state keeps its last value.
    /// </summary>
    bool isPlayerEligible() {
        bool result = false;

        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (PlayFabManager.loggedIn) {
                result = true;
            }
        }

        return result;
    }

    public void CheckEventState() {
       
        if (isPlayerEligible()) {

            GetTitleDataRequest titleData = new GetTitleDataRequest {
                Keys = new List<string>() { "MobBossEventData" }
            };

            // Reads the single title data key that holds the event JSON. On failure the error is
            // only logged and the state is left as it was.
            PlayFabClientAPI.GetTitleData(titleData, result => {
                Debug.Log("Checking EventKey Validity: " + result.Data["MobBossEventData"]);

                if (result.Data["MobBossEventData"] == null) {
                    _state = MobBossEventStatus.Inactive;
                    DisableEvent();
                }
                else {

                    // eventData and levelData are replaced on each successful check, so the menu
                    // shows whatever the latest check loaded.
                    eventData = JsonUtility.FromJson<MobBossData>(result.Data["MobBossEventData"]);
                    // The boss level that Play starts is the event's own (a MobBossEndless level).
                    levelData = Resources.Load<LevelData>(eventData.levelPath);
                    // When forceEventOn and mobBossEnabled are both set, the event counts as
                    // active whatever the JSON says, unless dontAllowMobBoss is also set, which
                    // forces Inactive and stops here.
                    bool forceMobBoss = false;
                    if (GameSettings.forceEventOn) {
                        if (GameSettings.mobBossEnabled) {
                            forceMobBoss = true;
                            if (GameSettings.dontAllowMobBoss) {
                                _state = MobBossEventStatus.Inactive;
                                DisableEvent();
                                return;
                            }
                        }
                    }

                    if (eventData.eventActive || forceMobBoss) {

                        // An outdated app still raises OnEnableEvent, with state Outdated, so
                        // listeners can show the event while the menu keeps Play disabled.
                        if (isAppOutDated(eventData.minAppVersion)){
                            _state = MobBossEventStatus.Outdated;
                            EnableEvent();
                        }
                        else {
                            _state = MobBossEventStatus.Active;
                            // HasEventEnded answers asynchronously. EnableEvent fires once its
                            // answer has set the state, so listeners hear PostGame for an ended event.
                            HasEventEnded((ended) => {
                                if (ended) {
                                    _state = MobBossEventStatus.PostGame;
                                }
                                EnableEvent();
                            });
                        }
                    }
                    else {
                        _state = MobBossEventStatus.Inactive;
                        DisableEvent();
                    }
                }
                
            }, errorCallback => {
                Debug.Log(errorCallback.ErrorMessage);
            });
        }
    }

    /// <summary>
    /// Compares only the major and minor numbers. Both strings need at least two dots, since
    /// IndexOf returning -1 makes Substring throw. Example: app 2.3.1 against minimum 2.4.0 has
    /// equal major numbers and 3 &lt; 4, so it is outdated; app 3.0.5 against 2.9.0 passes on the
    /// major number alone.
    /// </summary>
    bool isAppOutDated(string minAppVersion) {

        bool isOutDated = false;

        string version = Application.version;
        string mainVersion = version.Substring(0, version.IndexOf("."));
        version = version.Substring(version.IndexOf(".") + 1);
        string subVersion = version.Substring(0, version.IndexOf("."));
        version = version.Substring(version.IndexOf(".") + 1);
        string extraVersion = version;

        string minVersion = minAppVersion;
        string minMainVersion = minVersion.Substring(0, minVersion.IndexOf("."));
        minVersion = minVersion.Substring(minVersion.IndexOf(".") + 1);
        string minSubVersion = minVersion.Substring(0, minVersion.IndexOf("."));
        minVersion = minVersion.Substring(minVersion.IndexOf(".") + 1);
        string minExtraVersion = minVersion;

        if (int.Parse(mainVersion) > int.Parse(minMainVersion) || (int.Parse(mainVersion) == int.Parse(minMainVersion) && int.Parse(subVersion) >= int.Parse(minSubVersion))) {
            isOutDated = false;
        }
        else {
            isOutDated = true;
        }

        return isOutDated;
    }

    /// <summary>
    /// When the event's boss name differs from the last saved one, the claimed-prize list is reset
    /// to one false per reward and the new name is saved, so claims from an earlier event don't
    /// carry over. Listeners are raised on every call, including repeat checks of the same event.
    /// </summary>
    void EnableEvent() {

        //Switching Events Reset Prize Tiers
        if (eventData.bossName != PlayerDataManager.Instance.GetLastMobBossName()) { //If its a new mob boss
            //Reset Claimed Prizes
            List<bool> claimedBools = new List<bool>();
            for(int i = 0; i < eventData.rewardList.Count; i++) {
                claimedBools.Add(false);
            }
            PlayerDataManager.Instance.SaveClaimedPrizeTier(claimedBools);
            PlayerDataManager.Instance.SaveMobBossName(eventData.bossName);
        }

        if (OnEnableEvent != null) {
            OnEnableEvent();
        }
    }

    /// <summary>
    /// Sets Inactive before notifying, so listeners reading state see it whichever caller got here.
    /// </summary>
    void DisableEvent() {
        _state = MobBossEventStatus.Inactive;
        if (OnDisableEvent != null) {
            OnDisableEvent();
        }
    }

    /// <summary>
    /// Called at combat start. A fresh eight-character ID is stored in gameMatchID and sent to the
    /// LogTime Cloud Script, and SubmitScore later sends the same ID with the score. A failed call
    /// shows the error prompt.
    /// </summary>
    [ContextMenu("Log Match Session")]
    public void LogMatchSession() {

        gameMatchID = RandomizeMatchID();

		ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest {
            FunctionName = "LogTime",
            FunctionParameter = new { matchID = gameMatchID },
            GeneratePlayStreamEvent = true
        };
        PlayFabClientAPI.ExecuteCloudScript(request, obj => {
            Debug.Log("Time Logged");
        }, obj => {
            ShowErrorAndQuit(obj.ErrorMessage);
        });
	}

    [ContextMenu("Test SubmitMobScore")]
    public void TestSubmitScore() {
        SubmitScore(testScore);
    }

    /// <summary>
    /// Sends the score with the current match ID. The anonymous parameter object takes the ID's
    /// value when it is built, so regenerating gameMatchID after the call does not change this
    /// request; the next submission carries a different ID even without a new LogMatchSession.
    /// </summary>
    public void SubmitScore(int newScore) {

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest {
            FunctionName = "SubmitMobScore",
            FunctionParameter = new { val = newScore, matchID = gameMatchID },
            GeneratePlayStreamEvent = true,
        };
        PlayFabClientAPI.ExecuteCloudScript(request, obj => {
            Debug.Log("Score Submitted");
        }, obj => {
            ShowErrorAndQuit(obj.ErrorMessage);
        });

        gameMatchID = RandomizeMatchID();
    }

    [ContextMenu("Get Leaderboard Total Score")]
    public void RequestGlobalLeaderboardData(Action<bool, int> mobScoreCallback) {

        globalLeaderboard = null;

        GetLeaderboardRequest request = new GetLeaderboardRequest();

        if (GameConfig.Instance.cheater == 0) {
            request.StatisticName = "MobTotalScore";
        }

        PlayFabClientAPI.GetLeaderboard(request, obj => {
            globalLeaderboard = obj;
            mobTotalScore = globalLeaderboard.Leaderboard[0].StatValue;
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnRetrievedMobBossScore, new string[] { globalLeaderboard.Leaderboard[0].StatValue.ToString() });
            mobScoreCallback.Invoke(true, globalLeaderboard.Leaderboard[0].StatValue);
        }, obj => {
            mobScoreCallback.Invoke(false, 0);
            ShowErrorAndQuit(obj.ErrorMessage);
        });
    }

    /// <summary>
    /// Both events are static and carry no arguments, so listeners subscribe on the class and read
    /// state and eventData themselves.
    /// </summary>
    public delegate void EventStateDelegate();
    public static event EventStateDelegate OnEnableEvent;
    public static event EventStateDelegate OnDisableEvent;

    /// <summary>
    /// Serialized so it shows in the Inspector; it is written only inside this class, and other
    /// code reads it through state.
    /// </summary>
    [SerializeField] MobBossEventStatus _state = MobBossEventStatus.Inactive;
    public MobBossEventStatus state { get { return _state; } }

    [SerializeField] public MobBossData eventData { get; private set; }
    [SerializeField] public LevelData levelData { get; set; }
    [SerializeField] public int mobTotalScore { get; set; }
    const string alphanum = "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz1234567890";
    private string gameMatchID = "NasiLemak";
    GetLeaderboardResult globalLeaderboard = null;

    public bool useTestRevision;
    public int testScore;
    public int testRevision;

    /// <summary>
    /// Builds an eight-character ID; the integer Random.Range excludes its upper bound, so each
    /// index falls in 0 to 61 of the 62-character alphanum set.
    /// </summary>
    private string RandomizeMatchID() {
        string result = string.Empty;
        for (int i = 0; i < 8; i++) {
            result += alphanum[UnityEngine.Random.Range(0, alphanum.Length)];
        }
        return result;
    }

    /// <summary>
    /// Hides the busy screen and the mob boss menu, then shows a red single-button prompt with the
    /// localized UhOh title and the given message.
    /// </summary>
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
    /// Asks ServerTime for the current time and passes true when the end date parsed from eventData
    /// is at or before it; a default DateTime answer also counts as ended. It relies on eventData
    /// already being parsed. Example: end 12:00:00 and server time 11:59:30 leave 30 seconds, so
    /// false; at 12:00:00 the remainder is 0, so true.
    /// </summary>
    public void HasEventEnded(Action<bool> result) {

        ServerTime.Instance.RequestServerTime(obj => {

            if (obj != default(DateTime)) {

                DateTime eventEndDate = DateTime.Parse(eventData.endDate);
                TimeSpan timeRemaining = eventEndDate - obj;

                Debug.Log("Total Seconds: " + timeRemaining.TotalSeconds);

                if (timeRemaining.TotalSeconds <= 0) {
                    result(true);
                }
                else {
                    result(false);
                }
            }
            else {
                result(true);
            }
        });
    }
}
