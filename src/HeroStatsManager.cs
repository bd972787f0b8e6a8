/*
 * Fills the hero stats menu from a hero card and its Character, switches between the profile and
 * stats tabs, and on Back closes the menu and reports the action it was given when opened. Back
 * reports whatever the last RenderInfo call stored.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero stats menu: a hero's profile and stats; Back returns where it was opened from.
/// </summary>
public class HeroStatsManager : MonoBehaviour
{
    private static HeroStatsManager _instance = null;
    public static HeroStatsManager Instance { get { return _instance; } }

    [Header("Profile")]
    public Image cardImage;
    public Text nameLabel;
    public Text titleLabel;
    public Text raceLabel;
    public Text levelLabel;

    [Header("Stats")]
    public Text hpLabel;
    public Text powerLabel;
    public Text defenseLabel;

    [Header("Tabs")]
    public GameObject profileTab;
    public GameObject statsTab;

    /// <summary>
    /// Kept from the last RenderInfo call for Back to report. Before any call it holds the enum's
    /// default value.
    /// </summary>
    private PlayerAction returnAction;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void RenderInfo(HeroCard card, HeroStatTab tab, PlayerAction _returnAction)
    {
        returnAction = _returnAction;
        Character c = card.characterData;
        cardImage.sprite = card.cardImage.sprite;
        nameLabel.text = c.displayName;
        titleLabel.text = c.displayTitle;
        raceLabel.text = c.displayRace;
        levelLabel.text = card.GetLevelLabel(true);
        hpLabel.text = c.hp.ToString();
        powerLabel.text = c.power.ToString();
        defenseLabel.text = c.defense.ToString();
        ShowTab((int)tab);
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewHeroStatPage);
    }

    /// <summary>
    /// Takes an int so a UI button can pass the tab index. Each tab is active only when tab equals
    /// its HeroStatTab value, so any other index hides both tabs.
    /// </summary>
    public void ShowTab(int tab)
    {
        profileTab.SetActive(tab == (int)HeroStatTab.Profile);
        statsTab.SetActive(tab == (int)HeroStatTab.Stats);
    }

    public void Back()
    {
        AudioManager.Instance.Play("event:/UI/Back");
        MenuEventManager.Instance.HideMenu("HeroStatsMenu");
        PlayerActionTracker.Instance.ReportAction(returnAction);
    }
}
