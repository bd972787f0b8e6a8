// Stand-in for the Android push notification service: registering is logged and does nothing; not its makers' code.
using UnityEngine;

public class AndroidPushNotificationsManager : MonoBehaviour
{
    private static AndroidPushNotificationsManager _instance = null;
    public static AndroidPushNotificationsManager Instance { get { if (_instance == null) { _instance = new GameObject ("AndroidPushNotificationsManager").AddComponent<AndroidPushNotificationsManager> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    public void RegisterPushNotifications () { Debug.Log ("Android push notifications registered"); }
}
