// Stand-in for the UnbiasedTime device-clock plugin: the machine's clock plus an offset that tests may set; not its makers' code.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    private static UnbiasedTime _instance = null;
    public static UnbiasedTime Instance { get { if (_instance == null) { _instance = new GameObject ("UnbiasedTime").AddComponent<UnbiasedTime> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    /// <summary>Added to the machine's clock; a test sets it to simulate time passing.</summary>
    public static TimeSpan Offset = TimeSpan.Zero;

    public DateTime Now () { return DateTime.Now + Offset; }
}
