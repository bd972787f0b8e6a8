using System;
using UnityEngine;

/// <summary>
/// The time that timed events count against. It is the device's clock as UnbiasedTime gives it
/// (which a change of the device's clock does not fool).
/// </summary>
public class ServerTime : MonoBehaviour
{
    private static ServerTime _instance = null;
    public static ServerTime Instance { get { return _instance; } }

    public DateTime now { get { return UnbiasedTime.Instance.Now (); } }

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    /// <summary>
    /// Answers with the current time.
    /// </summary>
    public void RequestServerTime (Action<DateTime> callback)
    {
        callback (now);
    }
}
