using UnityEngine;

/// <summary>
/// Pauses combat (game time stops) with the pause menu shown, and resumes it.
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

    public void Pause ()
    {
        Time.timeScale = 0f;
        if (pauseMenu) pauseMenu.SetActive (true);
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnPauseGame);
    }

    public void Unpause ()
    {
        Time.timeScale = 1f;
        if (pauseMenu) pauseMenu.SetActive (false);
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnUnPauseGame);
    }
}
