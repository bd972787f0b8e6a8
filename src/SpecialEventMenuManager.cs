/*
 * Fills the loot-farming event menu from SpecialEventManager's event data and LootDataManager's
 * loot count, then opens it through MenuEventManager. InitializeMenu reads eventData directly, so
 * it should run only after SpecialEventManager has fetched the event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// The loot-farming event menu: the event's name, its loot and how much the player holds, and the
/// time left.
/// </summary>
public class SpecialEventMenuManager : MonoBehaviour
{
    private static SpecialEventMenuManager _instance = null;
    public static SpecialEventMenuManager Instance { get { return _instance; } }

    [Header("Labels")]
    [SerializeField] private Text eventNameLabel;
    [SerializeField] private Text timeLeftLabel;
    [SerializeField] private Text lootQuantityLabel;
    [SerializeField] private Image lootIcon;
    [SerializeField] private SpriteAtlas lootAtlas;

    void Awake()
    {
        // The first instance becomes the singleton; any later copy destroys its own GameObject.
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void InitializeMenu()
    {
        SpecialEventData data = SpecialEventManager.Instance.eventData;
        eventNameLabel.text = data.eventName.ToUpper();
        // The sprite is looked up by the loot value's name, so the atlas sprites must carry those
        // names.
        lootIcon.sprite = lootAtlas.GetSprite(data.eventLoot.ToString());
        lootQuantityLabel.text = LootDataManager.Instance.GetLootQuantity(data.eventLoot).ToString();

        TimeSpan left = SpecialEventManager.Instance.timeLeft;
        // timeLeft is negative once the end date has passed, so it is clamped here to show 0d
        // 00:00:00 rather than negative parts.
        if (left < TimeSpan.Zero) left = TimeSpan.Zero;
        // For 1 day, 2 hours, 3 minutes and 4 seconds left this gives "1d 02:03:04"; days are not
        // padded.
        timeLeftLabel.text = string.Format("{0}d {1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds);

        MenuEventManager.Instance.ShowMenu("SpecialEventMenu");
    }
}
