// Stand-in for the Apple push notification service: registering is logged and does nothing; not its makers' code.
using UnityEngine;

public class ApplePushNotificationsManager : MonoBehaviour
{
    private static ApplePushNotificationsManager _instance = null;
    public static ApplePushNotificationsManager Instance { get { if (_instance == null) { _instance = new GameObject ("ApplePushNotificationsManager").AddComponent<ApplePushNotificationsManager> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    public void RegisterPushNotifications () { Debug.Log ("Apple push notifications registered"); }
}
