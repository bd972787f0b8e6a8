/*
 * Keeps one live PlayerData record for the session and writes every change to disk, then queues a
 * copy for cloud upload. Each change is written as JSON, passed through Encrypt.EncryptString, to
 * a file under Application.persistentDataPath. At start-up Awake seeds that file from initData
 * when it is missing and loads it. When PlayFabManager reports a login, the cloud copy is also
 * fetched, and the one with the equal or higher transaction count is kept. Nearly every Save
 * method loads data if none is held yet, changes one field, then calls SavePlayerData. Get methods
 * load the same way and read the field; some changes also notify PlayerActionTracker or the static
 * level and progress events.
 */
using System.IO;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Works as a scene singleton: the first instance to run Awake becomes Instance and any later one
/// destroys its own GameObject.
/// </summary>
public class PlayerDataManager : MonoBehaviour {
    // SINGLETON!
    private static PlayerDataManager _instance = null;
    public static PlayerDataManager Instance { get { return _instance; } }

    /// <summary>
    /// Gates most of the Debug.Log calls here; a few logs in ResolveLoadedData and the daily-event
    /// savers print regardless of this flag.
    /// </summary>
    [SerializeField]
    private bool showDebugs = false;

    /// <summary>
    /// The in-memory record every getter reads and every setter mutates; SavePlayerData replaces it
    /// with whatever object it was given.
    /// </summary>
    private PlayerData activePlayerData;
    /// <summary>
    /// Seed written on first launch; because SavePlayerData then makes it the active record, later
    /// edits on a fresh install change this same object.
    /// </summary>
    public PlayerData initData;
    /// <summary>
    /// Full path of the save file, set in Awake and again in EraseData, which can run from the
    /// editor before Awake has.
    /// </summary>
    private string dataPath;

    /// <summary>
    /// Told to redraw after each write and after each local load, so it must be assigned or saving
    /// throws.
    /// </summary>
    public PlayerResourcesRenderer playerResourcesRenderer;

    /// <summary>
    /// Its expRequired list sets the level cap: the last index is the highest reachable level.
    /// </summary>
    public PlayerLevelUpCurve playerLevelUpCurve;

    public delegate void LevelUpEvent();
    /// <summary>
    /// Static, so subscribers hear level changes from whichever instance raises it; they stay
    /// registered until they unsubscribe.
    /// </summary>
    public static event LevelUpEvent OnLevelUp;

    public delegate void ProgressEvent();
    /// <summary>
    /// Raised after each SavePlayerProgress, whether the value was added or overwritten.
    /// </summary>
    public static event ProgressEvent OnProgress;

    /// <summary>
    /// Resolves the singleton, builds the save path and loads data before any other script's Start
    /// can ask for it.
    /// </summary>
    void Awake () {
        if (_instance == null) _instance = this;
        // Destroy is deferred by Unity, so a duplicate still finishes the rest of Awake.
        if (_instance != this) Destroy (gameObject);

        string fileName = "PlayerSaveData";
        dataPath = Path.Combine (Application.persistentDataPath, fileName);

        // Must run before loading: it guarantees a save file exists so LoadLocalData always has
        // something to read on first launch.
        InitializeData ();
        LoadPlayerData ();
    }

    /// <summary>
    /// Only writes when no file exists; an existing save is never overwritten here.
    /// </summary>
    void InitializeData () {
        if (!System.IO.File.Exists (dataPath)) {
            SavePlayerData (initData);
        }
    }

    /// <summary>
    /// Exposed in the inspector's context menu so it can be run in edit mode.
    /// </summary>
    [ContextMenu ("Erase Data")]
    public void EraseData () {
        string fileName = "PlayerSaveData";
        dataPath = Path.Combine (Application.persistentDataPath, fileName);
        // File.Delete does not throw when the file is already absent, so this is safe to repeat.
        System.IO.File.Delete (dataPath);
        // Only during play is the file re-seeded from initData; in edit mode the file is simply
        // removed and is recreated at the next Awake.
        if (Application.isPlaying) {
            InitializeData ();
        }
    }
    /// <summary>
    /// Single write path for all changes: bumps the transaction count, serializes with JsonUtility,
    /// writes the file, makes newData active, refreshes the renderer and queues a cloud upload.
    /// </summary>
    void SavePlayerData (PlayerData newData) {
        // The counter rises by one on every save; ResolveLoadedData compares it between cloud and
        // local copies to pick the newer one.
        newData.transactions++;
        string data = JsonUtility.ToJson (newData);
        string encrypted = Encrypt.EncryptString (data);
        System.IO.File.WriteAllText (dataPath, encrypted);
        if (showDebugs) Debug.Log ("Data Write success");
        // Assigned after the write, so the active record only changes once the file write has not
        // thrown.
        activePlayerData = newData;
        playerResourcesRenderer.UpdateResourceRenderer ();
        if (PlayFabManager.Instance) {
            // Restarting the timer on each save coalesces bursts: five saves within the delay
            // produce one upload that carries the latest string.
            if (cloudSaveCoroutine != null) {
                StopCoroutine (cloudSaveCoroutine);
            }
            cloudSaveCoroutine = StartCoroutine (CloudSaveRoutine (encrypted));
        }
    }

    /// <summary>
    /// Handle to the pending upload so a newer save can cancel it.
    /// </summary>
    Coroutine cloudSaveCoroutine;

    /// <summary>
    /// Waits about 0.1 seconds of RealTime.deltaTime, one frame per yield, then sends the already
    /// encrypted string under the key PlayerSaveData.
    /// </summary>
    IEnumerator CloudSaveRoutine (string _dataString) {
        float time = 0.1f;
        while (time > 0f) {
            time -= RealTime.deltaTime;
            yield return null;
        }
        PlayFabManager.Instance.SaveDataToPlayFab ("PlayerSaveData", _dataString);
    }

    /// <summary>
    /// Rewrites the current record unchanged, which still raises the transaction count and
    /// schedules an upload.
    /// </summary>
    public void ManualSave () {
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Entry point for (re)loading; also the lazy loader every getter and setter calls when
    /// activePlayerData is null.
    /// </summary>
    public void LoadPlayerData () {
        if (PlayFabManager.loggedIn) {
            // Local data is loaded first so activePlayerData is set by the time ResolveLoadedData
            // compares transaction counts.
            LoadLocalData ();
            // ResolveLoadedData is handed in as the callback that receives the cloud string.
            PlayFabManager.Instance.LoadDataFromPlayFab ("PlayerSaveData", new PlayFabManager.DataLoaded (ResolveLoadedData));
        } else {
            LoadLocalData ();
        }
    }

    /// <summary>
    /// Reads the file, runs it through Decrypt.DecryptString and parses JSON into a new active
    /// record; a missing file leaves activePlayerData as it was.
    /// </summary>
    void LoadLocalData () {
        if (System.IO.File.Exists (dataPath)) {
            string data = System.IO.File.ReadAllText (dataPath);
            string decryptedData = Decrypt.DecryptString (data);
            activePlayerData = JsonUtility.FromJson<PlayerData> (decryptedData);
            playerResourcesRenderer.UpdateResourceRenderer ();
        } else {
            // The message prints only when both a PlayFabManager instance exists and showDebugs is
            // on.
            if (PlayFabManager.Instance) if (showDebugs) Debug.Log ("Can't load data");
        }
    }

    /// <summary>
    /// Merges the cloud copy with the local one, starts the stamina timer and reports back to
    /// PlayFabManager on every path. Cloud wins ties: local 40 and cloud 40 keeps cloud, local 42
    /// and cloud 40 keeps local.
    /// </summary>
    void ResolveLoadedData (string cloudDataString) {
        UnityEngine.Debug.Log ("Resolving Player Data");
        PlayerData cloudData = new PlayerData ();
        // A null or empty cloud string means nothing is stored remotely, so the local record is
        // saved, which also uploads it.
        if (cloudDataString != string.Empty && cloudDataString != null) {
            string decrypted = Decrypt.DecryptString (cloudDataString);
            cloudData = JsonUtility.FromJson<PlayerData> (decrypted);

            // When local is ahead, the else branch does nothing: the local record stays active and
            // nothing is written.
            if (cloudData.transactions >= activePlayerData.transactions) {
                if (showDebugs) Debug.Log ("Overriding local save data with cloud data");
                if (cloudData.lastStaminaEvent != string.Empty && cloudData.lastStaminaEvent != null) {
                    #region stamina
                    double p_fraction = 0;
                    // Credits stamina earned while the game was closed, measured from the cloud
                    // copy's last stamina timestamp. The out value is the leftover seconds toward
                    // the next unit.
                    int actualStaminaAmountToIncrease = StaminaManager.Instance.CalculateStaminaGainsFromDateTime (TimeTools.ConvertStringToDateTime (cloudData.lastStaminaEvent), GameSettings.secondsPerStaminaGain, out p_fraction);

                    // The gain is added and the total is kept within 0 and
                    // GameSettings.maxStamina.
                    cloudData.stamina = Mathf.Clamp (cloudData.stamina + actualStaminaAmountToIncrease, 0, GameSettings.maxStamina);

                    if (actualStaminaAmountToIncrease > 0) //we only increase if actual amount > 0
                    {
                        System.DateTime newRecordedDateTime = UnbiasedTime.Instance.Now ();
                        // Backdating by the leftover keeps partial progress. If the call returns 3
                        // units with a fraction of 100, the new timestamp is now minus 100
                        // seconds, so the next unit comes 100 seconds sooner than a fresh
                        // interval.
                        newRecordedDateTime = newRecordedDateTime.Subtract (System.TimeSpan.FromSeconds (p_fraction));
                        cloudData.lastStaminaEvent = TimeTools.ConvertDateTimeToString (newRecordedDateTime);
                    }

                    // Special stamina is only credited while a special or domination event is
                    // active; otherwise its stored value and timestamp are left as the cloud had
                    // them.
                    if (SpecialEventManager.Instance.state == SpecialEventStatus.Active || DominationEventManager.Instance.state == DominationStatus.Active) {
                        double p_SpecialFraction = 0;
                        int actualSpecialStaminaAmountToIncrease = StaminaManager.Instance.CalculateStaminaGainsFromDateTime (TimeTools.ConvertStringToDateTime (cloudData.lastSpecialStaminaEvent), GameSettings.secondsPerSpecialStaminaGain, out p_SpecialFraction);

                        cloudData.specialStamina = Mathf.Clamp (cloudData.specialStamina + actualSpecialStaminaAmountToIncrease, 0, GameSettings.maxSpecialStamina);

                        if (actualSpecialStaminaAmountToIncrease > 0) //we only increase if actual amount > 0
                        {
                            System.DateTime newRecordedDateTime = UnbiasedTime.Instance.Now ();
                            newRecordedDateTime = newRecordedDateTime.Subtract (System.TimeSpan.FromSeconds (p_SpecialFraction));
                            cloudData.lastSpecialStaminaEvent = TimeTools.ConvertDateTimeToString (newRecordedDateTime);
                        }
                    }
                    #endregion stamina

                    // Assigned only in this branch, but SavePlayerData below makes cloudData
                    // active on either path.
                    activePlayerData = cloudData;
                }
                playerResourcesRenderer.UpdateResourceRenderer ();
                // Writes the cloud copy locally and raises its transaction count by one, which
                // queues a fresh upload.
                SavePlayerData (cloudData);
            } else {

            }
        } else {
            if (showDebugs) Debug.Log ("No Cloud Data");
            SavePlayerData (activePlayerData);
        }
        // Runs after every resolution path so the timer works from whichever record was kept.
        StaminaManager.Instance.StartStaminaTimer ();
        PlayFabManager.Instance.ReportResolution ();
    }


    #region LEVEL

    /// <summary>
    /// overwrite true sets the level, false adds to it. Either way the record is saved and
    /// OnLevelUp fires, even when the level did not change.
    /// </summary>
    public void SavePlayerLevel (int newLevel, bool overwrite) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (overwrite) {
            activePlayerData.playerLevel = newLevel;
        } else {
            activePlayerData.playerLevel += newLevel;
        }

        SavePlayerData (activePlayerData);

        if (OnLevelUp != null) OnLevelUp ();
    }

    /// <summary>
    /// overwrite true always sets exp; adding happens only below the level cap. With 10 entries in
    /// expRequired, levels 0 to 8 gain exp and level 9 gains none.
    /// </summary>
    public void SavePlayerExp (int newExp, bool overwrite = false) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (overwrite) {
            activePlayerData.playerExp = newExp;
        } else if (GetPlayerLevel () < playerLevelUpCurve.expRequired.Count - 1) {
            activePlayerData.playerExp += newExp;
        }

        // Saved even when the cap blocked the change, so the transaction count still rises.
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// A negative amount is reported as coin spending before the change, using its absolute value:
    /// -50 reports "50". The check is on the argument, so it also happens with overwrite.
    /// </summary>
    public void SavePlayerGold (int newGold, bool overwrite = false) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (newGold < 0) {
            PlayerActionTracker.Instance.ReportAction (PlayerAction.OnSpendCoin, Mathf.Abs (newGold).ToString ());
        }
        if (overwrite) {
            activePlayerData.gold = newGold;
        } else {
            activePlayerData.gold += newGold;
        }
        SavePlayerData (activePlayerData);
        // Reported after the save so listeners read the new balance.
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnUpdateGold);
    }

    /// <summary>
    /// overwrite true sets the crystal count, false adds to it; no bound is applied in either case.
    /// </summary>
    public void SavePlayerCrystal (int newCrystal, bool overwrite = false) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (overwrite) {
            activePlayerData.crystals = newCrystal;
        } else {
            activePlayerData.crystals += newCrystal;
        }

        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Note that add, not overwrite, is the flag here: true adds and reports the new total, false
    /// overwrites without reporting.
    /// </summary>
    public void SavePlayerProgress (int newProgress, bool add) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (add) {
            activePlayerData.progress += newProgress;
            PlayerActionTracker.Instance.ReportAction (PlayerAction.OnPlayerProgress, activePlayerData.progress.ToString ());
        } else {
            activePlayerData.progress = newProgress;
        }

        SavePlayerData (activePlayerData);
        if (OnProgress != null) OnProgress ();
    }

    /// <summary>
    /// Same flag meaning as SavePlayerProgress: add true adds, false sets.
    /// </summary>
    public void SavePlayerKeys (int newKeys, bool add) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (add) {
            activePlayerData.keys += newKeys;
        } else {
            activePlayerData.keys = newKeys;
        }

        SavePlayerData (activePlayerData);
    }
    #endregion LEVEL

    /// <summary>
    /// Stores the timestamp through TimeTools; ResolveLoadedData later measures offline
    /// regeneration from this value.
    /// </summary>
    public void SaveStaminaEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        activePlayerData.lastStaminaEvent = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
    }

    public void SaveSpecialStaminaEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        activePlayerData.lastSpecialStaminaEvent = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Applies the operation to the stored stamina and floors the result at 0. No upper bound is
    /// applied here, unlike the special stamina setter.
    /// </summary>
    public void SaveStamina (int value, Operation op) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        int newStamina = activePlayerData.stamina;

        switch (op) {
            case Operation.Addition:
                newStamina += value;
                break;

            case Operation.Subtract:
                newStamina -= value;
                break;

            case Operation.Overwrite:
                newStamina = value;
                break;

            // Any other operation value is treated as an overwrite.
            default:
                newStamina = value;
                break;
        }
        // Stamina 2 minus 5 stores 0.
        if (newStamina < 0) {
            newStamina = 0;
        }
        // The reported amount is the requested value, not the actual drop: stamina 2 minus 5
        // reports "5".
        if (op == Operation.Subtract) {
            PlayerActionTracker.Instance.ReportAction (PlayerAction.OnUseStamina, value.ToString ());
        }
        activePlayerData.stamina = newStamina;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Like SaveStamina, but the result is kept within 0 and GameSettings.maxSpecialStamina.
    /// </summary>
    public void SaveSpecialStamina (int value, Operation op) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        int newStamina = activePlayerData.specialStamina;

        switch (op) {
            case Operation.Addition:
                newStamina += value;
                break;

            case Operation.Subtract:
                newStamina -= value;
                break;

            case Operation.Overwrite:
                newStamina = value;
                break;

            default:
                newStamina = value;
                break;
        }
        if (newStamina < 0) {
            newStamina = 0;
        }
        if (newStamina > GameSettings.maxSpecialStamina) {
            newStamina = GameSettings.maxSpecialStamina;
        }
        // Runs before the new value is stored, so GetPlayerSpecialStamina still returns the old
        // amount.
        if (op == Operation.Subtract) {
            // Spending from a full bar restarts the regeneration clock at now, in StaminaManager
            // and in the record. SaveSpecialStaminaEvent saves on its own, so this path writes
            // twice.
            if (GetPlayerSpecialStamina () >= GameSettings.maxSpecialStamina) {
                StaminaManager.Instance.lastSpecialEvent = UnbiasedTime.Instance.Now ();
                SaveSpecialStaminaEvent (UnbiasedTime.Instance.Now ());
            }
            PlayerActionTracker.Instance.ReportAction (PlayerAction.OnUseStamina, value.ToString ());
        }
        activePlayerData.specialStamina = newStamina;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Stores a floored-at-0 maximum in the record; GetPlayerMaxStamina does not read this field.
    /// </summary>
    public void SaveMaxStamina (int value, Operation op) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        int newMaxStamina = activePlayerData.maxStamina;

        switch (op) {
            case Operation.Addition:
                newMaxStamina += value;
                break;

            case Operation.Subtract:
                newMaxStamina -= value;
                break;

            case Operation.Overwrite:
                newMaxStamina = value;
                break;

            default:
                newMaxStamina = value;
                break;
        }

        if (newMaxStamina < 0) {
            newMaxStamina = 0;
        }
        activePlayerData.maxStamina = newMaxStamina;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Marks the flag at index as set, first padding the list with false entries. Index 5 on a
    /// 3-entry list grows it to 6, leaving entries 3 and 4 false.
    /// </summary>
    public void SaveMainTrigger (int index) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (activePlayerData.mainTriggers.Count <= index) {
            ResizeList (activePlayerData.mainTriggers, index + 1);
        }

        activePlayerData.mainTriggers[index] = true;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Same padding rule as SaveMainTrigger, for the claimed state of star rewards.
    /// </summary>
    public void SaveStarRewardClaimed (int index) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        if (activePlayerData.starRewardClaimed.Count <= index) {
            ResizeList (activePlayerData.starRewardClaimed, index + 1);
        }

        activePlayerData.starRewardClaimed[index] = true;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Records the star count for one level, growing the chapter and level lists as needed. The
    /// value replaces the stored count rather than keeping the higher one.
    /// </summary>
    public void SaveStars (int starCount, int chapterIndex, int levelIndex) {
        if (showDebugs) {
            Debug.Log (
                string.Format (
                    "Saving stars at Chapter {0}, Level {1}, Star Count {2}",
                    chapterIndex,
                    levelIndex,
                    starCount));
        }
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        // Only a chapter index past the end creates new chapter data; an existing chapter is
        // reused as is.
        if (activePlayerData.chapterStars.Count <= chapterIndex) {
            ResizeList (activePlayerData.chapterStars, chapterIndex + 1);
            if (showDebugs) Debug.Log ("Resized chapter to " + activePlayerData.chapterStars.Count);
            // Only the slot at chapterIndex gets a new ChapterStars with an empty level list;
            // other slots added by the resize keep default(ChapterStars).
            activePlayerData.chapterStars[chapterIndex] = new ChapterStars ();
            activePlayerData.chapterStars[chapterIndex].levelStarsCount = new List<int> ();
        }

        if (activePlayerData.chapterStars[chapterIndex].levelStarsCount.Count <= levelIndex) {
            ResizeList (activePlayerData.chapterStars[chapterIndex].levelStarsCount, levelIndex + 1);
        }

        // Level slots added by the padding hold 0 stars.
        activePlayerData.chapterStars[chapterIndex].levelStarsCount[levelIndex] = starCount;
        // Reported before the save but after the count is stored, so the total already includes
        // this level.
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnEarnStar, totalPlayerStars.ToString ());
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Same operation rules as SaveStamina, floored at 0 and with no upper bound.
    /// </summary>
    public void SaveEventProgress (int value, Operation op) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        int newEventProgress = activePlayerData.eventProgress;

        switch (op) {
            case Operation.Addition:
                newEventProgress += value;
                break;

            case Operation.Subtract:
                newEventProgress -= value;
                break;

            case Operation.Overwrite:
                newEventProgress = value;
                break;

            default:
                newEventProgress = value;
                break;
        }

        if (newEventProgress < 0) {
            newEventProgress = 0;
        }

        activePlayerData.eventProgress = newEventProgress;
        SavePlayerData (activePlayerData);
    }

    public void SaveMobBossName (string mobBossName) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.lastMobBoss = mobBossName;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Stores the caller's list itself, so later edits to that list change the active record
    /// without a save until the next write.
    /// </summary>
    public void SaveClaimedPrizeTier (List<bool> claimList) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.claimedPrizeTiers = claimList;
        SavePlayerData (activePlayerData);
    }

    public void SaveLastEventName (string eventName) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.lastEventName = eventName;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Stores the exact time passed in; unlike the daily savers below, it is not rounded to the
    /// start of the day.
    /// </summary>
    public void SavePeriodicRewardEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        activePlayerData.lastPeriodicRewardEvent = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
    }

    public void SaveAdEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.lastAdEvent = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
    }

    public void SavePromoStartTime (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.promoStartTime = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
    }

    public void SavePromoBegan (bool state) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.promoBegan = state;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Adds one per call; no parameter sets or lowers the count.
    /// </summary>
    public void SaveChestsPurchased () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.chestsPurchased += 1;
        SavePlayerData (activePlayerData);
    }

    public void SaveFacebookVisit () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.facebookVisited = true;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Pads with default(T), such as false, 0 or null, or trims from the end to reach size. A
    /// 2-entry list with size 5 gains three defaults; with size 1 it loses its last entry.
    /// </summary>
    void ResizeList<T> (List<T> list, int size) {
        if (size > list.Count) {
            while (size - list.Count > 0) {
                list.Add (default (T));
            }
        } else if (size < list.Count) {
            while (list.Count - size > 0) {
                list.RemoveAt (list.Count - 1);
            }
        }
    }

    /// <summary>
    /// The getters from here on share one pattern: load if nothing is held, then return the field
    /// from the active record.
    /// </summary>
    public int GetPlayerLevel () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        return activePlayerData.playerLevel;
    }

    public int GetPlayerExp () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        return activePlayerData.playerExp;
    }

    public int GetPlayerGold () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.gold;
    }

    public int GetPlayerCrystal () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.crystals;
    }

    public int GetPlayerProgress () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        return activePlayerData.progress;
    }

    public int GetPlayerKeys () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.keys;
    }

    /// <summary>
    /// Returns new DateTime(), i.e. DateTime.MinValue, when no timestamp string is stored, instead
    /// of parsing an empty string.
    /// </summary>
    public System.DateTime GetLastStaminaEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastStaminaEvent != string.Empty && activePlayerData.lastStaminaEvent != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastStaminaEvent);
        }

        return r;
    }

    public System.DateTime GetLastSpecialStaminaEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();
        if (activePlayerData.lastSpecialStaminaEvent != string.Empty && activePlayerData.lastSpecialStaminaEvent != string.Empty && activePlayerData.lastSpecialStaminaEvent != null) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastSpecialStaminaEvent);
        }

        return r;
    }

    public int GetPlayerStamina () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.stamina;
    }

    /// <summary>
    /// Loads the record but returns the GameSettings value, or 30 when no GameSettings instance
    /// exists; the stored maxStamina is not consulted.
    /// </summary>
    public int GetPlayerMaxStamina () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        if (GameSettings.Instance) {
            return GameSettings.maxStamina;

        } else {
            return 30;
        }
    }

    public int GetPlayerSpecialStamina () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.specialStamina;
    }

    /// <summary>
    /// Reading past the end pads the list with false in memory without saving, then returns false
    /// for that index.
    /// </summary>
    public bool GetMainTriggerProgress (int index) {

        if (activePlayerData.mainTriggers.Count <= index) {
            ResizeList (activePlayerData.mainTriggers, index + 1);
        }

        return activePlayerData.mainTriggers[index];
    }

    /// <summary>
    /// Reports the current length, which reads of higher indices can have grown.
    /// </summary>
    public int GetMainTriggerSize () {

        return activePlayerData.mainTriggers.Count;
    }

    /// <summary>
    /// Same padding-on-read rule as GetMainTriggerProgress, for star reward claims.
    /// </summary>
    public bool GetStarRewardClaimState (int index) {
        if (activePlayerData.starRewardClaimed.Count <= index) {
            ResizeList (activePlayerData.starRewardClaimed, index + 1);
        }

        return activePlayerData.starRewardClaimed[index];
    }

    /// <summary>
    /// Returns 0 for a chapter or level with no stored data.
    /// </summary>
    public int GetPlayerStarsForLevel (int chapterIndex, int levelIndex) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        if (chapterIndex >= activePlayerData.chapterStars.Count) {
            return 0;
        }

        if (levelIndex >= activePlayerData.chapterStars[chapterIndex].levelStarsCount.Count) {
            return 0;
        }

        return activePlayerData.chapterStars[chapterIndex].levelStarsCount[levelIndex];
    }

    /// <summary>
    /// Sums every level's stars in one chapter; a chapter past the end gives 0.
    /// </summary>
    public int GetPlayerStarsForChapter (int chapterIndex) {
        int stars = 0;
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        if (chapterIndex >= activePlayerData.chapterStars.Count) {
            return 0;
        }

        for (int i = 0; i < activePlayerData.chapterStars[chapterIndex].levelStarsCount.Count; i++) {
            stars += activePlayerData.chapterStars[chapterIndex].levelStarsCount[i];
        }
        return stars;
    }

    /// <summary>
    /// Sums stars over every chapter and level; SaveStars reports this total after each change.
    /// </summary>
    public int totalPlayerStars {
        get {
            int stars = 0;
            if (activePlayerData == null) {
                LoadPlayerData ();
            }

            for (int i = 0; i < activePlayerData.chapterStars.Count; i++) {
                for (int k = 0; k < activePlayerData.chapterStars[i].levelStarsCount.Count; k++) {
                    stars += activePlayerData.chapterStars[i].levelStarsCount[k];
                }
            }
            return stars;
        }
    }

    public int GetEventProgress () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.eventProgress;
    }

    public string GetLastEventName () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.lastEventName;
    }

    public string GetLastMobBossName () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.lastMobBoss;
    }

    /// <summary>
    /// Returns the live list, so edits by the caller change the record directly.
    /// </summary>
    public List<bool> GetClaimedPrizeTiers () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.claimedPrizeTiers;
    }

    public System.DateTime GetLastPeriodicRewardEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastPeriodicRewardEvent != string.Empty && activePlayerData.lastPeriodicRewardEvent != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastPeriodicRewardEvent);
        }

        return r;
    }

    public System.DateTime GetLastAdEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastAdEvent != string.Empty && activePlayerData.lastAdEvent != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastAdEvent);
        }

        return r;
    }

    public System.DateTime GetPromoStartTime () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.promoStartTime != string.Empty && activePlayerData.promoStartTime != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.promoStartTime);
        }

        return r;
    }

    public bool GetPromoBegan () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.promoBegan;
    }

    public int GetChestsPurchased () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.chestsPurchased;
    }

    public bool hasVisitedFacebook {
        get {
            if (activePlayerData == null) {
                LoadPlayerData ();
            }

            return activePlayerData.facebookVisited;
        }
    }

    /// <summary>
    /// Strips hours, minutes and seconds so the stored time falls at the start of its day. For
    /// 14:35:20.250 the TimeSpan is 14:35:20, leaving 00:00:00.250, since milliseconds are not part
    /// of the span.
    /// </summary>
    public void SaveDailyCardsEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime alignDateTime = time;
        System.TimeSpan ts = new System.TimeSpan (alignDateTime.Hour, alignDateTime.Minute, alignDateTime.Second);

        alignDateTime = alignDateTime.Subtract (ts);

        activePlayerData.lastDailyCardsEvent = TimeTools.ConvertDateTimeToString (alignDateTime);
        SavePlayerData (activePlayerData);
    }

    public System.DateTime GetLastDailyCardsEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastDailyCardsEvent != string.Empty && activePlayerData.lastDailyCardsEvent != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastDailyCardsEvent);
        }

        return r;
    }

    /// <summary>
    /// Stores the caller's list itself, as SaveClaimedPrizeTier does.
    /// </summary>
    public void SetDailyCards (List<string> dailyCards) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.currentDailyCards = dailyCards;
        SavePlayerData (activePlayerData);
    }

    public List<string> GetDailyCards () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }
        return activePlayerData.currentDailyCards;
    }

    /// <summary>
    /// Applies the operation to the counter chosen by rarity. Unlike SaveStamina, any other
    /// operation or rarity leaves every counter unchanged, though the record is still saved.
    /// </summary>
    public void SaveDailyCardPurchased (Rarity rarity, int quantity, Operation op) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        switch (rarity) {
            case Rarity.COMMON:
                if (op == Operation.Addition) {
                    activePlayerData.commonDailyCardsPurchased += quantity;
                } else if (op == Operation.Subtract) {
                    activePlayerData.commonDailyCardsPurchased -= quantity;
                } else if (op == Operation.Overwrite) {
                    activePlayerData.commonDailyCardsPurchased = quantity;
                }
                break;

            case Rarity.RARE:
                if (op == Operation.Addition) {
                    activePlayerData.rareDailyCardsPurchased += quantity;
                } else if (op == Operation.Subtract) {
                    activePlayerData.rareDailyCardsPurchased -= quantity;
                } else if (op == Operation.Overwrite) {
                    activePlayerData.rareDailyCardsPurchased = quantity;
                }
                break;

            case Rarity.EPIC:
                if (op == Operation.Addition) {
                    activePlayerData.epicDailyCardsPurchased += quantity;
                } else if (op == Operation.Subtract) {
                    activePlayerData.epicDailyCardsPurchased -= quantity;
                } else if (op == Operation.Overwrite) {
                    activePlayerData.epicDailyCardsPurchased = quantity;
                }
                break;

            default:
                break;
        }

        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Any rarity other than COMMON, RARE or EPIC gives 0.
    /// </summary>
    public int GetDailyCardsPurchased (Rarity rarity) {
        if (activePlayerData == null) LoadPlayerData ();
        int r = 0;
        switch (rarity) {
            case Rarity.COMMON:
                r = activePlayerData.commonDailyCardsPurchased;
                break;

            case Rarity.RARE:
                r = activePlayerData.rareDailyCardsPurchased;
                break;

            case Rarity.EPIC:
                r = activePlayerData.epicDailyCardsPurchased;
                break;

            default:
                break;
        }

        return r;
    }

    /// <summary>
    /// Clears the list in memory only; the empty list reaches disk with the next save of any kind.
    /// </summary>
    public void ResetEventItemsPurchased () {
        activePlayerData.eventItemsPurchased = new List<int> ();
    }

    /// <summary>
    /// Adds quantity to the count at index, first padding with zeros. Index 3 on an empty list
    /// creates four entries and adds to the last.
    /// </summary>
    public void SaveEventItemsPurchased (int index, int quantity) {
        if (activePlayerData == null) LoadPlayerData ();

        if (index >= activePlayerData.eventItemsPurchased.Count) {
            ResizeList (activePlayerData.eventItemsPurchased, index + 1);
        }

        activePlayerData.eventItemsPurchased[index] += quantity;
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// An index past the end counts as 0 purchases and does not grow the list.
    /// </summary>
    public int GetEventItemsPurchased (int index) {
        if (activePlayerData == null) LoadPlayerData ();

        if (index >= activePlayerData.eventItemsPurchased.Count) return 0;
        return activePlayerData.eventItemsPurchased[index];
    }

    /// <summary>
    /// Stores the start-of-day time as SaveDailyCardsEvent does, then logs the new time
    /// unconditionally.
    /// </summary>
    public void SaveDailyRewardsEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime alignDateTime = time;
        System.TimeSpan ts = new System.TimeSpan (alignDateTime.Hour, alignDateTime.Minute, alignDateTime.Second);

        alignDateTime = alignDateTime.Subtract (ts);

        activePlayerData.lastDailyRewardEvent = TimeTools.ConvertDateTimeToString (alignDateTime);
        SavePlayerData (activePlayerData);
        Debug.Log (string.Format ("<color=cyan>New Time: {0}</color>", alignDateTime));
    }

    public System.DateTime GetLastDailyRewardsEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastDailyRewardEvent != string.Empty && activePlayerData.lastDailyRewardEvent != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastDailyRewardEvent);
        }

        return r;
    }

    /// <summary>
    /// Stores the given reward list as is.
    /// </summary>
    public void SaveDailyRewardsData (List<Reward> _rewards) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.dailyRewardsData = _rewards;
        SavePlayerData (activePlayerData);
    }

    public List<Reward> GetDailyRewardsData () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.dailyRewardsData;
    }

    public void SaveDailyRewardsClaimed (int _claimed) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.dailyRewardsClaimed = _claimed;
        SavePlayerData (activePlayerData);
    }

    public int GetDailyRewardsClaimed () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.dailyRewardsClaimed;
    }

    /// <summary>
    /// Same start-of-day alignment and unconditional log as SaveDailyRewardsEvent.
    /// </summary>
    public void SaveEnigmatronEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime alignDateTime = time;
        System.TimeSpan ts = new System.TimeSpan (alignDateTime.Hour, alignDateTime.Minute, alignDateTime.Second);

        alignDateTime = alignDateTime.Subtract (ts);

        activePlayerData.lastEnigmatronEvent = TimeTools.ConvertDateTimeToString (alignDateTime);
        SavePlayerData (activePlayerData);
        Debug.Log (string.Format ("<color=cyan>New Time: {0}</color>", alignDateTime));
    }

    public System.DateTime GetLastEnigmatronEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastEnigmatronEvent != string.Empty && activePlayerData.lastEnigmatronEvent != string.Empty && activePlayerData.lastEnigmatronEvent != null) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastEnigmatronEvent);
        }

        return r;
    }

    public void SaveEnigmatronData (List<Reward> _rewards) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.enigmatronData = _rewards;
        SavePlayerData (activePlayerData);
    }

    public List<Reward> GetEnigmatronData () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.enigmatronData;
    }

    public void SaveEnigmatronRolled (int _rolled) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.enigmatronRolled = _rolled;
        SavePlayerData (activePlayerData);
    }

    public int GetEnigmatronRolled () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.enigmatronRolled;
    }

    /// <summary>
    /// Returns the live list without the lazy load that the other getters do.
    /// </summary>
    public List<HiddenStuff> GetHiddenStuffList () {
        return activePlayerData.hiddenStuffs;
    }

    /// <summary>
    /// Same start-of-day alignment and unconditional log as the other daily savers.
    /// </summary>
    public void SaveHiddenStuffEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime alignDateTime = time;
        System.TimeSpan ts = new System.TimeSpan (alignDateTime.Hour, alignDateTime.Minute, alignDateTime.Second);

        alignDateTime = alignDateTime.Subtract (ts);

        activePlayerData.lastHiddenStuffHuntEvent = TimeTools.ConvertDateTimeToString (alignDateTime);
        SavePlayerData (activePlayerData);
        Debug.Log (string.Format ("<color=cyan>New Time: {0}</color>", alignDateTime));
    }

    public System.DateTime GetLastHiddenStuffEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastHiddenStuffHuntEvent != string.Empty && activePlayerData.lastHiddenStuffHuntEvent != string.Empty) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastHiddenStuffHuntEvent);
        }

        return r;
    }

    /// <summary>
    /// Replaces the hunt with 10 distinct location ids drawn from 0 to hiddenStuffLocationsCount
    /// minus 1 (Random.Range's int form excludes its upper bound), all marked not found.
    /// </summary>
    public void GenerateNewHiddenStuffs () {
        List<int> ids = new List<int> ();
        List<HiddenStuff> hs = new List<HiddenStuff> ();
        for (int i = 0; i < 10; i++) {
            int id = Random.Range (0, GameSettings.hiddenStuffLocationsCount);
            // Redraws until the id is not already chosen, so hiddenStuffLocationsCount must be at
            // least 10 for this loop to finish.
            do {
                id = Random.Range (0, GameSettings.hiddenStuffLocationsCount);
            } while (ids.Contains (id));

            ids.Add (id);
            hs.Add (new HiddenStuff (id, false));
        }

        activePlayerData.hiddenStuffs = hs;
        SavePlayerData (activePlayerData);

        // Reported after the save so listeners see the new list.
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnHiddenStuffUpdate);
    }

    /// <summary>
    /// Returns the found flag of the first entry with a matching id.
    /// </summary>
    public bool GetHiddenStuffFoundState (int id) {
        for (int i = 0; i < activePlayerData.hiddenStuffs.Count; i++) {
            if (activePlayerData.hiddenStuffs[i].id == id) {
                return activePlayerData.hiddenStuffs[i].isFound;
            }
        }
        // An id not in the current hunt counts as found.
        return true;
    }

    /// <summary>
    /// Replaces every entry with this id by a found copy; the record is saved even when no entry
    /// matched.
    /// </summary>
    public void SaveHiddenStuffFoundStateToTrue (int id) {
        for (int i = 0; i < activePlayerData.hiddenStuffs.Count; i++) {
            if (activePlayerData.hiddenStuffs[i].id == id) {
                activePlayerData.hiddenStuffs[i] = new HiddenStuff (id, true);
            }
        }
        SavePlayerData (activePlayerData);
    }

    /// <summary>
    /// Writes the flag without the lazy load, so a record must already be held.
    /// </summary>
    public void SetHiddenStuffHuntBonusClaimedState (bool claim) {
        activePlayerData.hasClaimedHuntBonus = claim;
        SavePlayerData (activePlayerData);
    }

    public bool hasClaimedHiddenStuffHuntBonus {
        get {
            if (activePlayerData == null) {
                LoadPlayerData ();
            }
            return activePlayerData.hasClaimedHuntBonus;
        }
    }

    /// <summary>
    /// Stores the exact time without day alignment and logs it unconditionally.
    /// </summary>
    public void SaveFortuneWheelEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.lastFortuneWheelEvent = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
        Debug.Log (string.Format ("<color=cyan>New Time: {0}</color>", time));
    }

    public System.DateTime GetLastFortuneWheelEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastFortuneWheelEvent != string.Empty && activePlayerData.lastFortuneWheelEvent != string.Empty && activePlayerData.lastFortuneWheelEvent != null) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastFortuneWheelEvent);
        }

        return r;
    }

    /// <summary>
    /// Stores whether a free wheel spin is available; the getter below reads it back.
    /// </summary>
    public void SaveFortuneWheelFreeSpinActive (bool state) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.freeSpin = state;
        SavePlayerData (activePlayerData);
    }

    public bool GetFortuneWheelFreeSpinActive () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        return activePlayerData.freeSpin;
    }

    /// <summary>
    /// Stores the exact time passed in, with no day alignment or log.
    /// </summary>
    public void SaveDailyAnalyticsEvent (System.DateTime time) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.lastDailyAnalyticsEvent = TimeTools.ConvertDateTimeToString (time);
        SavePlayerData (activePlayerData);
    }

    public System.DateTime GetLastDailyAnalyticsEvent () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        System.DateTime r = new System.DateTime ();

        if (activePlayerData.lastDailyAnalyticsEvent != string.Empty && activePlayerData.lastDailyAnalyticsEvent != string.Empty && activePlayerData.lastDailyAnalyticsEvent != null) {
            r = TimeTools.ConvertStringToDateTime (activePlayerData.lastDailyAnalyticsEvent);
        }

        return r;
    }

    /// <summary>
    /// Sets the asked flag together with the choice, so after any call hasAskedForConsent reads
    /// true.
    /// </summary>
    public void UpdateConsent (bool personalizedAds) {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        activePlayerData.hasAskedForConsent = true;
        activePlayerData.hasPersonalizedAds = personalizedAds;
        SavePlayerData (activePlayerData);
    }

    public bool hasAskedForConsent {
        get {
            if (activePlayerData == null) {
                LoadPlayerData ();
            }

            return activePlayerData.hasAskedForConsent;
        }
    }

    public bool hasPersonalizedAds {
        get {
            if (activePlayerData == null) {
                LoadPlayerData ();
            }

            return activePlayerData.hasPersonalizedAds;
        }
    }

    /// <summary>
    /// True at or beyond the last index of expRequired, the same cap SavePlayerExp uses.
    /// </summary>
    public bool isMaxLevel {
        get {
            bool r = false;
            if (GetPlayerLevel () < playerLevelUpCurve.expRequired.Count - 1) {
                r = false;
            } else {
                r = true;
            }
            return r;
        }
    }

    /// <summary>
    /// True when below the cap and exp reaches the next level's entry. At level 2 with
    /// expRequired[3] = 500, exp 520 gives true and 480 gives false.
    /// </summary>
    public bool canPlayerLevelUp {
        get {
            bool r = false;

            if (GetPlayerLevel () < playerLevelUpCurve.expRequired.Count - 1) {
                // Compares against the next level's entry, so expRequired holds the threshold for
                // entering each level.
                if (GetPlayerExp () >= playerLevelUpCurve.expRequired[GetPlayerLevel () + 1]) {
                    r = true;
                } else {
                    r = false;
                }
            } else {
                r = false;
            }
            return r;
        }
    }

    /// <summary>
    /// Indexes the curve directly; level must be within the list or this throws.
    /// </summary>
    public int GetExpRequired (int level) {
        return playerLevelUpCurve.expRequired[level];
    }

    /// <summary>
    /// Indexes rewards directly with the same bounds rule as GetExpRequired.
    /// </summary>
    public Reward GetLevelUpReward (int level) {
        return playerLevelUpCurve.rewards[level];
    }

    // Reset
    public void ResetTrigger () {
        if (activePlayerData == null) {
            LoadPlayerData ();
        }

        // Clears every trigger and saves; later reads pad the list with false again.
        activePlayerData.mainTriggers = new List<bool> ();
        SavePlayerData (activePlayerData);
    }
}
