// Stand-in for the iOS haptic feedback plugin: logs each impact and does nothing; not its makers' code.
using UnityEngine;

public class iOSHapticController : MonoBehaviour
{
    private static iOSHapticController _instance = null;
    public static iOSHapticController instance { get { if (_instance == null) { _instance = new GameObject ("iOSHapticController").AddComponent<iOSHapticController> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    public void TriggerImpactMedium () { Debug.Log ("Haptic: impact medium"); }
}
