using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps the seasonal event (its mode and its start and end dates), tells whether it is running,
/// and raises OnEnableEvent or OnDisableEvent when it starts or ends while the game runs.
/// </summary>
public class SeasonalEventManager : MonoBehaviour
{
    private static SeasonalEventManager _instance = null;
    public static SeasonalEventManager Instance { get { return _instance; } }

    public enum EventState { FUTURE, PRESENT, PAST }

    [Serializable]
    public class EventData
    {
        public EventMode eventMode = EventMode.FortuneWheel;
        // Invariant dates, e.g. "2024-12-01"; the event runs from the start up to the end.
        public string startDate = "2000-01-01";
        public string endDate = "2100-01-01";
    }

    public delegate void EventStateDelegate(params string[] param);
    public static event EventStateDelegate OnEnableEvent;
    public static event EventStateDelegate OnDisableEvent;

    [Header("Data")]
    public EventData eventData = new EventData();

    [SerializeField] private EventState _state = EventState.FUTURE;
    public EventState state { get { return _state; } }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
        _state = GetState();
    }

    void Start()
    {
        InvokeRepeating("CheckState", 60f, 60f);
    }

    /// <summary>
    /// Raises the matching event, with the event mode as its parameter, when the state changed.
    /// </summary>
    void CheckState()
    {
        EventState newState = GetState();
        if (newState == _state) return;
        _state = newState;
        if (_state == EventState.PRESENT)
        {
            if (OnEnableEvent != null) OnEnableEvent(eventData.eventMode.ToString());
        }
        else if (OnDisableEvent != null) OnDisableEvent(eventData.eventMode.ToString());
    }

    EventState GetState()
    {
        DateTime now = UnbiasedTime.Instance.Now();
        if (now < DateTime.Parse(eventData.startDate, CultureInfo.InvariantCulture)) return EventState.FUTURE;
        if (now < DateTime.Parse(eventData.endDate, CultureInfo.InvariantCulture)) return EventState.PRESENT;
        return EventState.PAST;
    }
}
