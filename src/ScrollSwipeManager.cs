using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Snaps a paged horizontal scroll to the nearest page once the player lets go. ScrollHandler
/// disables it while a dialog shows.
/// </summary>
public class ScrollSwipeManager : MonoBehaviour
{
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private int pageCount = 1;
    [SerializeField] private float snapSpeed = 10f;

    void Update()
    {
        if (pageCount < 2 || scrollRect.velocity.sqrMagnitude > 1f)
            return;

        float step = 1f / (pageCount - 1);
        float target = Mathf.Round(scrollRect.horizontalNormalizedPosition / step) * step;
        scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, target, RealTime.deltaTime * snapSpeed);
    }
}
