using System;
using UnityEngine;

/// <summary>
/// The Domination endless event: its state, its rule and its end.
/// </summary>
public class DominationEventManager : MonoBehaviour
{
    private static DominationEventManager _instance = null;
    public static DominationEventManager Instance { get { return _instance; } }

    [SerializeField] private DominationStatus _state = DominationStatus.Inactive;
    public DominationStatus state { get { return _state; } }

    public EventData eventData = new EventData();

    [Serializable]
    public class EventData
    {
        public Dominance.DominationRule dominationRule;
        public string endDate;
    }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    /// <summary>
    /// Ended when the event is not active, or the server time has reached its end date.
    /// </summary>
    public void HasEventEnded(Action<bool> result)
    {
        ServerTime.Instance.RequestServerTime(now =>
        {
            DateTime end;
            result(_state != DominationStatus.Active || !DateTime.TryParse(eventData.endDate, out end) || end <= now);
        });
    }
}
