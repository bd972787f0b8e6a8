using System.Collections;
using UnityEngine;

/// <summary>
/// Slows the game down for a moment (a defeat, a revive) and then brings it back to normal speed.
/// </summary>
public class TimeDilationManager : MonoBehaviour
{
    private static TimeDilationManager _instance = null;
    public static TimeDilationManager Instance { get { return _instance; } }

    [Header("Slow Motion")]
    [SerializeField] private float slowTimeScale = 0.25f;
    [SerializeField] private float duration = 1f;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void StartSlowMotion()
    {
        // An end screen that shows keeps real time.
        if (CombatManager.forceRealTime)
            return;

        StopAllCoroutines();
        StartCoroutine(SlowMotionRoutine());
    }

    IEnumerator SlowMotionRoutine()
    {
        Time.timeScale = slowTimeScale;

        // Counted in real time, since game time is what is slowed.
        float time = duration;
        while (time > 0f)
        {
            time -= RealTime.deltaTime;
            yield return null;
        }

        // A menu that paused the game meanwhile (timeScale 0) keeps it paused.
        if (Time.timeScale == slowTimeScale)
            Time.timeScale = 1f;
    }
}
