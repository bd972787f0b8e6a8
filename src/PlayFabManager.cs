using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs in to PlayFab when the game starts and keeps the cloud copy of the save in the player's
/// user data. After login the player data is loaded again so PlayerDataManager merges the cloud copy.
/// </summary>
public class PlayFabManager : MonoBehaviour {
    private static PlayFabManager _instance = null;
    public static PlayFabManager Instance { get { return _instance; } }

    /// <summary>
    /// True once this session's login succeeded, and only while the manager exists.
    /// </summary>
    public static bool loggedIn { get { return _instance != null && _instance.loginDone; } }

    public delegate void LoginEvent ();
    public static event LoginEvent OnPlayerLoggedIn;

    public delegate void DataLoaded (string data);

    [HideInInspector]
    public CloudDataState cloudDataState = CloudDataState.Neutral;

    private bool loginDone = false;

    void Awake () {
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad (gameObject);
        }
        if (_instance != this) Destroy (gameObject);
    }

    void Start () {
        Login ();
    }

    void Login () {
        // The device id is made once and kept, so the same account is used on every start.
        if (!PlayerPrefs.HasKey ("DeviceId")) PlayerPrefs.SetString ("DeviceId", System.Guid.NewGuid ().ToString ());
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { CustomId = PlayerPrefs.GetString ("DeviceId"), CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID (request, OnLoginSuccess, OnLoginFailure);
    }

    void OnLoginSuccess (LoginResult result) {
        Debug.Log ("PlayFab login success");
        loginDone = true;
        if (OnPlayerLoggedIn != null) OnPlayerLoggedIn ();
        if (PlayerDataManager.Instance) PlayerDataManager.Instance.LoadPlayerData ();
    }

    void OnLoginFailure (PlayFabError error) {
        Debug.LogWarning ("PlayFab login failed: " + error.ErrorMessage);
        cloudDataState = CloudDataState.Offline;
        // Without the cloud there is no merge to wait for.
        if (StaminaManager.Instance) StaminaManager.Instance.StartStaminaTimer ();
    }

    public void SaveDataToPlayFab (string key, string data) {
        if (!loggedIn) return;
        UpdateUserDataRequest request = new UpdateUserDataRequest { Data = new Dictionary<string, string> { { key, data } } };
        PlayFabClientAPI.UpdateUserData (request,
            result => Debug.Log ("Cloud save success: " + key),
            error => Debug.LogWarning ("Cloud save failed: " + error.ErrorMessage));
    }

    public void LoadDataFromPlayFab (string key, DataLoaded callback) {
        cloudDataState = CloudDataState.Downloading;
        GetUserDataRequest request = new GetUserDataRequest { Keys = new List<string> { key } };
        PlayFabClientAPI.GetUserData (request, result => {
            cloudDataState = CloudDataState.Resolving;
            UserDataRecord record;
            callback (result.Data != null && result.Data.TryGetValue (key, out record) ? record.Value : string.Empty);
        }, error => {
            Debug.LogWarning ("Cloud load failed: " + error.ErrorMessage);
            cloudDataState = CloudDataState.Failed;
            if (StaminaManager.Instance) StaminaManager.Instance.StartStaminaTimer ();
        });
    }

    /// <summary>
    /// Called by PlayerDataManager once the local and cloud copies are reconciled.
    /// </summary>
    public void ReportResolution () {
        cloudDataState = CloudDataState.Done;
        Debug.Log ("Cloud data resolved");
    }

    /// <summary>
    /// Remembers that the player linked a game service account.
    /// </summary>
    public void SetPreferGameService () {
        PlayerPrefs.SetInt ("PreferGameService", 1);
    }
}
