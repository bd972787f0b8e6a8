/*
 * Shows one selected mission's details and lets the player pick exactly three heroes to send on
 * it. RenderMissionDetails must run first: it stores the mission data and list entry that the
 * later steps read, and it moves the hero menu under heroRoot. Each pick through AssignHero sums
 * the selected heroes' four skills, recomputes the success rate from those sums and enables the
 * deploy button only at three heroes. Deploy writes the heroes and a new active mission into the
 * active party, saves it, shows a confirmation prompt and clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionDetailsManager : MonoBehaviour
{
    /// <summary>
    /// Null until RenderMissionDetails runs, so AssignHero, which reaches RefreshSuccessRate, and
    /// Deploy both need that call first.
    /// </summary>
    private MissionData missionData;
    /// <summary>
    /// Kept only so Deploy can ask MissionListManager to refresh this entry after the party is
    /// saved.
    /// </summary>
    private MissionEntry missionEntry;

    /// <summary>
    /// MissionData of the MissionEntry that was selected in the MissionListManager
    /// </summary>
    public MissionData activeMissionData {
        get { return missionData; }
    }
    
    [Header("Display References")]
    public Text missionTitleLabel;
    public Text successRateLabel;
    public GameObject[] skillIcons;
    public Text[] skillLabels;
    public Transform heroRoot;
    public Button deployButton;
    [HideInInspector]
    public List<HeroCard> selectedHeroes = new List<HeroCard>();
    /// <summary>
    /// Written by RefreshSuccessRate and then stored in the active mission by Deploy, so it must be
    /// current before deploying.
    /// </summary>
    private float successRate = 0;
    private int combatSkillTotal = 0;
    private int intelSkillTotal = 0;
    private int supportSkillTotal = 0;
    private int medicSkillTotal = 0;

    /// <summary>
    /// Set in Awake by the first instance to wake and read by other classes through Instance.
    /// </summary>
    private static MissionDetailsManager _instance = null;
    public static MissionDetailsManager Instance {
        get {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        } else if (_instance == this)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Called upon clicking a MissionEntry from MissionListManager
    /// Sets up base data for the details of mission and the hero menu.
    /// </summary>
    /// <param name="data"></param>
    public void RenderMissionDetails(MissionEntry entry, MissionData data, string _missionTitle)
    {
        // Fire event: Viewed Mission Details Screen
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewMissionDetailsMenu);

        missionData = data;
        missionEntry = entry;
        // The difficulty multiplier is rounded to a whole level, so the title "Ruins" with a
        // multiplier of 2.6 reads "Ruins LV3".
        missionTitleLabel.text = string.Format("{0} LV{1}", _missionTitle, Mathf.RoundToInt(data.GetDifficultyScalingMultiplier()));

        // Skill Requirement Details
        int lowestLevelSkillIndex = data.lowestSkillIndex;
        // Only the icon whose index equals the mission's lowest skill index is shown, and an index
        // outside the array hides every icon.
        for (int i = 0; i < skillIcons.Length; i++)
        {
            if (i == lowestLevelSkillIndex)
            {
                skillIcons[i].SetActive(true);
            } else
            {
                skillIcons[i].SetActive(false);
            }
        }
        // Skills are refreshed before the success rate because the rate divides the skill totals
        // that this call recomputes.
        RefreshMissionSkills();
        RefreshSuccessRate();

        // Hero Menu Details
        SortMode sortMode = SortMode.COMBAT;
        // Indices 0 to 3 match the skill order used by skillLabels, and any other value falls back
        // to sorting by combat.
        switch (lowestLevelSkillIndex)
        {
            case 0:
                sortMode = SortMode.COMBAT;
                break;
            case 1:
                sortMode = SortMode.INTEL;
                break;
            case 2:
                sortMode = SortMode.SUPPORT;
                break;
            case 3:
                sortMode = SortMode.MEDIC;
                break;
            default:
                sortMode = SortMode.COMBAT;
                break;
        }
        print($"Sorting by {sortMode}");

        StartCoroutine(HeroPanelManager.Instance.ReparentMenuRoutine(heroRoot, sortMode, InteractMode.ASSIGN_MISSION, false));
        // A new mission starts with the button locked until AssignHero reaches three heroes.
        deployButton.interactable = false;
    }

    private void RefreshMissionSkills()
    {
        // Totals are rebuilt from zero on each call rather than adjusted per hero, so adding and
        // removing cards can't drift.
        combatSkillTotal = 0;
        intelSkillTotal = 0;
        supportSkillTotal = 0;
        medicSkillTotal = 0;
        for (int i = 0; i < selectedHeroes.Count; i++)
        {
            combatSkillTotal += selectedHeroes[i].characterData.combat;
            intelSkillTotal += selectedHeroes[i].characterData.intel;
            supportSkillTotal += selectedHeroes[i].characterData.support;
            medicSkillTotal += selectedHeroes[i].characterData.medic;
        }
        // Label slots 0 to 3 are combat, intel, support and medic, and all four use the same
        // rating lookup on the summed value.
        skillLabels[0].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(combatSkillTotal);
        skillLabels[1].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(intelSkillTotal);
        skillLabels[2].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(supportSkillTotal);
        skillLabels[3].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(medicSkillTotal);
    }

    private void RefreshSuccessRate()
    {
        successRate = 0f;
        successRate += missionData.baseSuccessRate;
        // Each skill adds its team total divided by the mission's scaled level. With base 20,
        // combat 30 over 15 adds 2 and intel 10 over 20 adds 0.5, for 22.5 before the other two
        // skills are added.
        successRate += (float)combatSkillTotal / (float)missionData.scaledCombatLevel;
        successRate += (float)intelSkillTotal / (float)missionData.scaledIntelLevel;
        successRate += (float)supportSkillTotal / (float)missionData.scaledSupportLevel;
        successRate += (float)medicSkillTotal / (float)missionData.scaledMedicLevel;
        // The rate is clamped to 0 to 99 and then printed with at least two digits, so 5.4 shows
        // as "05" and 150 shows as "99".
        successRate = Mathf.Clamp(successRate, 0f, 99f);
        successRateLabel.text = string.Format("{0:00}", successRate);
    }

    public void ResetHeroMenu()
    {        
        ResetSelectedHeroes();
        HeroPanelManager.Instance.ResetParent();
    }

    private void ResetSelectedHeroes()
    {
        for (int i = 0; i < selectedHeroes.Count; i++)
        {
            selectedHeroes[i].selectedIcon.SetActive(false);
        }
        // The list is replaced with a new one after the icons are hidden, so every card's selected
        // marker is cleared before the cards are forgotten.
        selectedHeroes = new List<HeroCard>();
    }

    /// <summary>
    /// Tapping toggles a card. Only free heroes (not on the team or a mission) that are unlocked
    /// can be chosen, and at most three at once.
    /// </summary>
    public void AssignHero(HeroCard _heroCard)
    {

        // Can heroCard be selected?
        //  Is character available?
        if (_heroCard.heroStatus == HeroStatus.FREE && CharacterDataManager.Instance.IsUnlocked(_heroCard.characterData.name))
        {
            // Select or unselect the target card
            if (_heroCard.selectedIcon.activeSelf)
            {
                // Card is already selected, so we are clearing it.
                if (selectedHeroes.Contains(_heroCard))
                {
                    _heroCard.selectedIcon.SetActive(false);
                    selectedHeroes.Remove(_heroCard);
                    RefreshMissionSkills();
                    RefreshSuccessRate();
                    AudioManager.Instance.Play("event:/UI/Back");
                }
            } else
            {
                // Card is unselected,and we have an open spot
                if (selectedHeroes.Count < 3)
                {
                    _heroCard.selectedIcon.SetActive(true);
                    selectedHeroes.Add(_heroCard);
                    RefreshMissionSkills();
                    RefreshSuccessRate();
                    AudioManager.Instance.Play("event:/UI/AssignCard");
                }
            }            
        } else
        {
            Debug.Log("Not Selectable. Play boop Sound");
        }
        // This runs on every tap, including rejected ones, so the button always matches the
        // current count.
        CheckDeployable();
    }

    /// <summary>
    /// Check if party is deployable, then let user click CONFIRM
    /// </summary>
    private void CheckDeployable()
    {
        // The tracking event fires on each tap that leaves the count at three, not only on the
        // first tap that reaches it.
        if (selectedHeroes.Count == 3)
        {
            deployButton.interactable = true;
            // Fire event: 3 heroes selected for mission
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFullMissionTeamSelect);
        }
        else
        {
            deployButton.interactable = false;
        }
    }

    //  Create a new active mission entry
    //  Send three heroes on the given mission
    public void Deploy()
    {        
        // Deploy is reached through the deploy button, which CheckDeployable enables only at three
        // heroes, so the indexes 0 to 2 below are filled.
        PartyData editParty = PartyDataManager.Instance.GetActivePartyData();

        //  Send Heroes on Mission
        for (int i = 0; i < selectedHeroes.Count; i++)
        {
            editParty.heroesInMissionsList.Add(new ActiveMissionHeroData(selectedHeroes[i].characterData.name, missionData.id));
        }

        //  Create Active Mission Data
        editParty.activeMissionsList.Add(new ActiveMissionData(TimeTools.ConvertDateTimeToString(UnbiasedTime.Instance.Now()), missionData.id, successRate));
        PartyDataManager.Instance.SaveNewParty(editParty);

        string promptText = string.Format(
            Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.DeployedMission).GetStringDataByIndex(GameManager.language),
            selectedHeroes[0].characterData.displayName, 
            selectedHeroes[1].characterData.displayName, 
            selectedHeroes[2].characterData.displayName);        

        // Fire Event: Assigned team to mission
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnDeployForMission, 
            selectedHeroes[0].characterData.name, selectedHeroes[1].characterData.name, selectedHeroes[2].characterData.name);

        GenericPromptData promptData = new GenericPromptData(
            Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.MissionControl).GetStringDataByIndex(GameManager.language),
            promptText);
        GenericPromptManager.Instance.ShowGenericPromptMenu(promptData);

        // The selection is cleared only after the prompt and tracking calls, because both read the
        // three selected cards.
        ResetSelectedHeroes();
        HeroPanelManager.Instance.RefreshCollection(RefreshMode.ALL);
        // This uses the entry stored by RenderMissionDetails, so the list shows the mission as
        // active after the save.
        MissionListManager.Instance.RefreshEntryInList(missionEntry);

        AudioManager.Instance.Play("event:/Stingers/MissionDeployed", 2f);

        Debug.Log("Deploy Mission");
    }
}
