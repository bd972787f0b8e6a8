/*
 * Records the promo's start time once, then initializes the offer's button and builds one card per
 * reward in contents. The promo-began flag keeps later launches from moving the start time.
 * SetTimer only writes text it is given into the menu's label, so the countdown text is formatted
 * by its caller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The starter pack offer: records the promo start the first time, starts the button's 48-hour
/// countdown, shows the countdown in the pack menu and renders the pack's cards.
/// </summary>
public class StarterPackManager : MonoBehaviour
{
    private static StarterPackManager _instance = null;
    public static StarterPackManager Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private StarterPackButtonHandler buttonHandler;
    [SerializeField] private StarterPackCard starterPackCardTemplate;
    [SerializeField] private Transform contentRoot;
    [SerializeField] private Text timerLabel;

    /// <summary>
    /// These are the component's default contents; values serialized on the component replace them.
    /// </summary>
    [Header("Data")]
    [SerializeField] private List<Reward> contents = new List<Reward> {
        new Reward(RewardType.COIN, 5000),
        new Reward(RewardType.CRYSTAL, 100),
        new Reward(Google2u.CharacterNameDB.rowIds.Chloe, 10, false) };

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    void Start()
    {
        // The start time is saved before the flag, and both before buttonHandler.Initialize, so
        // the time is already recorded when the handler is set up.
        if (!PlayerDataManager.Instance.GetPromoBegan())
        {
            PlayerDataManager.Instance.SavePromoStartTime(UnbiasedTime.Instance.Now());
            PlayerDataManager.Instance.SavePromoBegan(true);
        }
        buttonHandler.Initialize();

        foreach (Reward reward in contents)
        {
            // Each card is a clone of the template under contentRoot; nothing clears earlier
            // clones.
            GameObject instance = Instantiate(starterPackCardTemplate.gameObject, contentRoot);
            instance.GetComponent<StarterPackCard>().RenderCard(reward);
        }
    }

    public void SetTimer(string text)
    {
        timerLabel.text = text;
    }
}
