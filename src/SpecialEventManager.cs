using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Reads the special event from title data ("SpecialEventData"), sets its state and sets up the
/// event button on the main menu and the event shop's cards ("EventShopData").
/// </summary>
public class SpecialEventManager : MonoBehaviour
{
    private static SpecialEventManager _instance = null;
    public static SpecialEventManager Instance { get { return _instance; } }

    [SerializeField] private SpecialEventButton specialEventButton;
    [SerializeField] private List<Purchasable> eventShopCards;

    [SerializeField] private SpecialEventStatus _state = SpecialEventStatus.Inactive;
    public SpecialEventStatus state { get { return _state; } }

    public SpecialEventData eventData;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    void Start()
    {
        GetAllEventContent(null);
    }

    /// <summary>
    /// Time until the event's end date; negative once it has passed, zero if it can't be read.
    /// </summary>
    public TimeSpan timeLeft {
        get {
            DateTime end;
            if (!DateTime.TryParse(eventData.endDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out end)) {
                return TimeSpan.Zero;
            }
            return end - UnbiasedTime.Instance.Now();
        }
    }

    /// <summary>
    /// Fetches the event and its shop's items, clears the shop's purchase counts when the event's
    /// name is a new one, sets the state, refreshes the button and the shop's cards (item i on card
    /// i), then calls back with whether an event is there to show (any state
    /// but Inactive).
    /// </summary>
    public void GetAllEventContent(Action<bool> callback)
    {
        GetTitleDataRequest request = new GetTitleDataRequest { Keys = new List<string> { "SpecialEventData", "EventShopData" } };

        PlayFabClientAPI.GetTitleData(request, result => {
            string json;
            if (result.Data == null || !result.Data.TryGetValue("SpecialEventData", out json) || string.IsNullOrEmpty(json)) {
                _state = SpecialEventStatus.Inactive;
            }
            else {
                eventData = JsonUtility.FromJson<SpecialEventData>(json);
                //Switching Events Resets The Event Shop's Purchase Counts
                if (eventData.eventName != PlayerDataManager.Instance.GetLastEventName()) {
                    PlayerDataManager.Instance.ResetEventItemsPurchased();
                    PlayerDataManager.Instance.SaveLastEventName(eventData.eventName);
                }
                if (!eventData.eventActive) _state = SpecialEventStatus.Inactive;
                else if (IsAppOutdated(eventData.minAppVersion)) _state = SpecialEventStatus.Outdated;
                else if (timeLeft < TimeSpan.Zero) _state = SpecialEventStatus.PostGame;
                else _state = SpecialEventStatus.Active;
            }
            if (result.Data != null && result.Data.TryGetValue("EventShopData", out json) && !string.IsNullOrEmpty(json)) {
                List<PurchasableData> items = JsonUtility.FromJson<EventShopData>(json).items;
                for (int i = 0; i < items.Count && i < eventShopCards.Count; i++) {
                    eventShopCards[i].InitializeFromData(items[i], i);
                }
            }
            Finish(callback);
        }, error => {
            Debug.LogWarning("Could not get the special event: " + error.ErrorMessage);
            _state = SpecialEventStatus.Inactive;
            Finish(callback);
        });
    }

    private void Finish(Action<bool> callback)
    {
        bool hasEvent = _state != SpecialEventStatus.Inactive;
        if (specialEventButton) {
            specialEventButton.gameObject.SetActive(hasEvent);
            if (hasEvent) specialEventButton.InitializeButton();
        }
        if (callback != null) callback(hasEvent);
    }

    private static bool IsAppOutdated(string minAppVersion)
    {
        Version min, app;
        return Version.TryParse(minAppVersion, out min) && Version.TryParse(Application.version, out app) && app < min;
    }

    /// <summary>
    /// The event shop's items as the title data holds them: JsonUtility reads no top-level array.
    /// </summary>
    [Serializable]
    public class EventShopData
    {
        public List<PurchasableData> items = new List<PurchasableData>();
    }
}
