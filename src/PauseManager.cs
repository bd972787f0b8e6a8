using UnityEngine;

/// <summary>
/// Resumes paused combat: game time runs again and the pause menu hides.
/// </summary>
public class PauseManager : MonoBehaviour
{
    private static PauseManager _instance = null;
    public static PauseManager Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private GameObject pauseMenu;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void Unpause ()
    {
        Time.timeScale = 1f;
        if (pauseMenu) pauseMenu.SetActive (false);
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnUnPauseGame);
    }
}
