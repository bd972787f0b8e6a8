// Stand-in for the AdMob rewarded-video service: ready once it exists; a shown video reports finished unless a test set NextResult; not Google's code.
using System;
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
    private static AdMobManager _instance = null;
    public static AdMobManager Instance { get { if (_instance == null) { _instance = new GameObject ("AdMobManager").AddComponent<AdMobManager> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    /// <summary>Whether the next shown video finishes; only a test sets it. Back to true after each show.</summary>
    public static bool NextResult = true;

    /// <summary>Ready once it exists; a test may set it false to have the game fall back on Unity Ads.</summary>
    public bool isAdReady = true;

    public void ShowVideo (Action<bool> callback)
    {
        bool result = NextResult;
        NextResult = true;
        Debug.Log ("AdMob video finished: " + result);
        callback (result);
    }
}
