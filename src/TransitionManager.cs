using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes: fades the screen out, then loads the scene. The load waits at least a frame,
/// so the caller finishes its method before its scene goes away (as Unity's LoadScene does).
/// </summary>
public class TransitionManager : MonoBehaviour
{
    private static TransitionManager _instance = null;
    public static TransitionManager Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private CanvasGroup fader;
    [SerializeField] private float transitionTime = 0.25f;

    private bool transitioning = false;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void TransitionOut (string sceneName)
    {
        if (!transitioning) StartCoroutine (TransitionRoutine (() => SceneManager.LoadScene (sceneName)));
    }

    public void TransitionOut (int sceneIndex)
    {
        if (!transitioning) StartCoroutine (TransitionRoutine (() => SceneManager.LoadScene (sceneIndex)));
    }

    IEnumerator TransitionRoutine (System.Action load)
    {
        transitioning = true;
        // Game time may be paused or slowed, so the fade runs on real time.
        for (float t = 0f; t < transitionTime; t += Time.unscaledDeltaTime) {
            if (fader) fader.alpha = t / transitionTime;
            yield return null;
        }
        Time.timeScale = 1f;
        transitioning = false;
        load ();
    }
}
