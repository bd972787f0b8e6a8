using UnityEngine;

/// <summary>
/// The game's event hub: whatever the player does is reported here and passed on to every
/// listener of OnPlayerAction (tutorial, analytics, menus, combat effects).
/// </summary>
public class PlayerActionTracker : MonoBehaviour
{
    private static PlayerActionTracker _instance = null;
    public static PlayerActionTracker Instance { get { return _instance; } }

    public delegate void PlayerActionEvent (PlayerAction action, params string[] param);
    public static event PlayerActionEvent OnPlayerAction;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void ReportAction (PlayerAction action, params string[] param)
    {
        if (OnPlayerAction != null) OnPlayerAction (action, param);
    }
}
