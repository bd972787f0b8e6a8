/*
 * Shows the fortune wheel entry button only while a seasonal event in FortuneWheel mode is
 * running. The button is labelled with the time left until the next spin, or with a localized
 * claim text once the wait is over. OnEnable hides the button, subscribes to the event manager's
 * enable and disable events, and checks the current state. InitializeFortuneWheelSetup reveals the
 * button and listens to FortuneWheel.OnEndedSpin, so a finished spin refreshes the label. The
 * countdown compares server time with the last recorded spin and rewrites the label every 30
 * seconds until the wait is over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using System;

public class FortuneWheelButton : MonoBehaviour
{
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Text timerLabel;
    private const string timeFormat = "{0}h {1}m";
    /// <summary>
    /// Replaced in Awake by the GameSettings value.
    /// </summary>
    public TimeSpan hoursBetweenSpins = new TimeSpan(5, 0, 0);
    /// <summary>
    /// A cached yield instance, reused on every Countdown pass.
    /// </summary>
    private readonly WaitForSeconds delay = new WaitForSeconds(30);

    private void Awake()
    {
        hoursBetweenSpins = new TimeSpan(GameSettings.hoursBetweenSpins, 0, 0);
    }

    private void OnEnable()
    {
        // Kept hidden until CheckEvent or the enable event decides to show it.
        root.SetActive(false);
        button.onClick.AddListener(OnButtonClick);

        // Subscriptions are only made when an event manager exists; with none, CheckEvent hides
        // the button.
        if (SeasonalEventManager.Instance)
            SeasonalEventManager.OnEnableEvent += InitializeFortuneWheelSetup;

        if (SeasonalEventManager.Instance)
            SeasonalEventManager.OnDisableEvent += DisableFortuneWheel;

        CheckEvent();
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(OnButtonClick);

        // Removed even when the event manager went first, so a destroyed button is not called.
        SeasonalEventManager.OnEnableEvent -= InitializeFortuneWheelSetup;
        SeasonalEventManager.OnDisableEvent -= DisableFortuneWheel;

        FortuneWheel.OnEndedSpin -= RefreshLabel;
    }

    #region Event Handler

    void CheckEvent()
    {
        if (SeasonalEventManager.Instance)
        {
            Debug.Log("CheckEvent");
            //Only when the event is currently running
            if ((SeasonalEventManager.Instance.state == SeasonalEventManager.EventState.PRESENT))
            {
                //Check Event Mode
                if (SeasonalEventManager.Instance.eventData.eventMode == EventMode.FortuneWheel)
                {
                    InitializeFortuneWheelSetup();
                }
                else
                {
                    DisableFortuneWheel();
                }
            }
            else
            {
                DisableFortuneWheel();
            }
        }
        else //Always Deactivate UI When State Manager Is Not Detected
        {
            DisableFortuneWheel();
        }
    }

    void InitializeFortuneWheelSetup(params string[] param)
    {
        // Rechecks the mode, so a call from the enable event shows nothing unless the current
        // event is in FortuneWheel mode. params lets CheckEvent call it with no arguments.
        if (SeasonalEventManager.Instance.eventData.eventMode == EventMode.FortuneWheel)
        {
            ResourcesManager.Instance.LoadResource("FortuneWheel");
            // Removed first, so a repeated start leaves one handler for OnDisable to remove.
            FortuneWheel.OnEndedSpin -= RefreshLabel;
            FortuneWheel.OnEndedSpin += RefreshLabel;

            // The index is ignored; this call sets the label straight away.
            RefreshLabel(0);
            root.SetActive(true);
        }
    }

    void DisableFortuneWheel(params string[] param)
    {
        root.SetActive(false);
    }

    #endregion

    private void OnButtonClick()
    {
        AudioManager.Instance.Play("event:/UI/Confirm");
        FortuneWheelManager.Instance.ShowFortuneWheelMenu();
    }

    IEnumerator Countdown()
    {
        // Read only once. RefreshLabel restarts this coroutine after a spin, so a new last-spin
        // time is picked up.
        DateTime lastSpin = PlayerDataManager.Instance.GetLastFortuneWheelEvent();
        while (true)
        {
            // Example: with a 5-hour wait and the last spin 3 h 20 m ago, 1 h 40 m remain and the
            // label reads "1h 40m".
            TimeSpan timeSince = ServerTime.Instance.now - lastSpin;

            if (timeSince.TotalHours < hoursBetweenSpins.TotalHours)
            {
                TimeSpan timeRemain = hoursBetweenSpins - timeSince;
                timerLabel.text = string.Format(timeFormat, timeRemain.Hours, timeRemain.Minutes);
            }
            else
            {
                timerLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.ClaimNow).GetStringDataByIndex(GameManager.language).ToUpper();
                // Ends this loop once the wait is over, leaving the claim text on the label.
                StopAllCoroutines();
            }

            // Steps of 30 s, so the minute shown can lag by up to half a minute.
            yield return delay;
        }
    }

    private void RefreshLabel(int index)
    {
        DateTime lastSpin = PlayerDataManager.Instance.GetLastFortuneWheelEvent();
        if ((ServerTime.Instance.now - lastSpin).TotalHours < hoursBetweenSpins.TotalHours)
        {
            // Stopping first means repeated refreshes leave only one Countdown running.
            StopAllCoroutines();
            StartCoroutine(Countdown());
        }
        else
        {
            timerLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.ClaimNow).GetStringDataByIndex(GameManager.language).ToUpper();
            StopAllCoroutines();
        }
    }
}
