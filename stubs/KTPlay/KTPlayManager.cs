// Stand-in for the KTPlay SDK's KTPlayManager: a local user is always signed in; not KTPlay's code.
using System;
using UnityEngine;

public class KTPlayManager : MonoBehaviour
{
    private static KTPlayManager _instance = null;
    public static KTPlayManager Instance { get { if (_instance == null) { _instance = new GameObject ("KTPlayManager").AddComponent<KTPlayManager> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    public void VerifyLogin (Action<bool> callback) { callback (true); }
}
