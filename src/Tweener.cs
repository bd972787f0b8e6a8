using System.Collections;
using UnityEngine;

/// <summary>
/// The game's own small tween: DoTween punches the object's scale up and eases it back.
/// </summary>
public class Tweener : MonoBehaviour
{
    [Header("Tween")]
    [SerializeField] private float punchScale = 1.2f;
    [SerializeField] private float duration = 0.3f;

    private Vector3 baseScale = Vector3.zero;

    public void DoTween ()
    {
        if (baseScale == Vector3.zero) baseScale = transform.localScale;
        if (!gameObject.activeInHierarchy) return;
        StopAllCoroutines ();
        StartCoroutine (PunchRoutine ());
    }

    IEnumerator PunchRoutine ()
    {
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime) {
            transform.localScale = baseScale * Mathf.Lerp (punchScale, 1f, t / duration);
            yield return null;
        }
        transform.localScale = baseScale;
    }
}
