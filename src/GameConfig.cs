using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The player's server-side config: whether the server flagged the player as a cheater (their
/// scores then go to separate leaderboards). Read from the player's data after login and again
/// whenever the server changes it.
/// </summary>
public class GameConfig : MonoBehaviour
{
    private static GameConfig _instance = null;
    public static GameConfig Instance { get { return _instance; } }

    [Header("Config")]
    public int cheater = 0;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    void OnEnable ()
    {
        PlayFabManager.OnPlayerLoggedIn += GetGameConfig;
    }

    void OnDisable ()
    {
        PlayFabManager.OnPlayerLoggedIn -= GetGameConfig;
    }

    void Start ()
    {
        if (PlayFabManager.loggedIn) GetGameConfig ();
    }

    public void GetGameConfig ()
    {
        PlayFabClientAPI.GetUserData (new GetUserDataRequest { Keys = new List<string> { "cheater" } }, result => {
            UserDataRecord record;
            int value;
            cheater = result.Data != null && result.Data.TryGetValue ("cheater", out record) && int.TryParse (record.Value, out value) ? value : 0;
        }, error => Debug.LogWarning ("Could not get the game config"));
    }
}
