using UnityEngine;

/// <summary>
/// Starts an event level from the menu: pays its stamina, sets it as the level to play and loads
/// the Game scene.
/// </summary>
public class EventCombatSetupManager : MonoBehaviour
{
    private static EventCombatSetupManager _instance = null;
    public static EventCombatSetupManager Instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void InitializeCombatSetup(LevelData levelData)
    {
        // Event levels spend special stamina; without enough nothing starts.
        if (!StaminaManager.Instance.UseStamina(levelData.staminaCost, levelData.levelType == LevelType.Event))
            return;

        PartyData party = PartyDataManager.Instance.GetActivePartyData();
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnDeployForCombat, new string[] { party.party0[0], party.party0[1], party.party0[2] });

        GameManager.Instance.SetLevelData(levelData);
        TransitionManager.Instance.TransitionOut("Game");
    }
}
