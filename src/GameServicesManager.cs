using System;
using UnityEngine;

/// <summary>
/// Signs the player in to the platform's game service (Google Play Games).
/// </summary>
public class GameServicesManager : MonoBehaviour
{
    private static GameServicesManager _instance = null;
    public static GameServicesManager Instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    /// <summary>
    /// Calls back with whether the player is signed in and a message for the player.
    /// </summary>
    public void AuthenticateGameService(Action<bool, string> callback)
    {
        Social.localUser.Authenticate(callback);
    }
}
