/*
 * Runs a countdown that ticks once per second over a 48-hour window from the player's promo start
 * time. Each tick writes the remaining time to its label and to StarterPackManager, and the button
 * hides itself once the window has passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using System.Collections;

public class StarterPackButtonHandler : MonoBehaviour
{
    #region Private Attributes

    [SerializeField]
    private DateTime lastEvent = new DateTime();
    TimeSpan timeSpan;
    WaitForSeconds delay = new WaitForSeconds(1);


    private bool _isClaimable = true;
    #endregion Private Attributes

    #region Public Attributes
    public Text timerLabel;
    #endregion Public Attributes

    #region Public Methods


    public void Initialize()
    {
        // The object is activated first because Unity can't start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);
        StartCoroutine(TimerRoutine());
    }

    /// <summary>
    /// Disables and hides the Button.
    /// </summary>
    public void DisableAndHideButton()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
    #endregion Public Methods

    #region CoRoutines
    /// <summary>
    /// A coroutine that handles timer logic. Can be used across multiple times without the need to instantiate multiple instances.
    /// </summary>
    IEnumerator TimerRoutine()
    {
        // Waits one second before reading the promo start time.
        yield return delay;

        lastEvent = PlayerDataManager.Instance.GetPromoStartTime();

        while (true)
        {
            timeSpan = UnbiasedTime.Instance.Now() - lastEvent;

            // More than 48 hours means the offer has ended; exactly 48 hours still counts as
            // claimable, with zero time left.
            if (timeSpan.TotalHours > 48)
            {
                _isClaimable = false;
            }
            else
            {
                _isClaimable = true;
            }

            if (_isClaimable)
            {
                // 172800 is 48 hours in seconds; after 10 hours, 172800 - 36000 = 136800 seconds
                // remain to format.
                timerLabel.text = TimeTools.ConvertSecondsToStringFormat(172800 - timeSpan.TotalSeconds, "{0}:{1}:{2}");
                StarterPackManager.Instance.SetTimer(timerLabel.text);
            }
            else
            {
                timerLabel.text = "-";
                StarterPackManager.Instance.SetTimer(timerLabel.text);
                // Also stops this coroutine, so the loop ends after the label shows "-".
                DisableAndHideButton();
            }
            yield return delay;
        }
    }
    #endregion CoRoutines
}
