using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the turns of a battle: the player's turn (enemy turn 0), then each live enemy in order
/// (1, 2 ...). An enemy's turn ends through EndTurn once its actions are done; after the last one
/// the round ends, OnEndTurn is raised and the turn goes back to the player.
/// </summary>
public class CombatManager : MonoBehaviour
{
    private static CombatManager _instance = null;
    public static CombatManager Instance { get { return _instance; } }

    public delegate void EndTurnHandler();
    public static event EndTurnHandler OnEndTurn;
    // set while an end screen shows, so combat slow motion leaves time alone
    public static bool forceRealTime;

    public int score;

    private int enemyTurn;
    private List<Enemy> turnOrder = new List<Enemy>();
    private CombatCharacter lastActiveWarPod;
    private bool stopped;

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); forceRealTime = false; }

    void Start ()
    {
        HealthMeterManager.Instance.ResetHealth ();
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnCombatStart);
    }

    public int GetCurrentEnemyTurn ()
    {
        return enemyTurn;
    }

    // true while it is that character's turn, so its actions hold its action count
    public bool IsTakingTurn (CombatCharacter c)
    {
        return enemyTurn > 0 && enemyTurn <= turnOrder.Count && turnOrder[enemyTurn - 1] == c;
    }

    public void SetLastActiveWarPod (CombatCharacter pod)
    {
        lastActiveWarPod = pod;
    }

    // the war pod that last sent an action, else the first pod of the team
    public CombatCharacter GetLastActiveWarPod ()
    {
        if (lastActiveWarPod != null)
            return lastActiveWarPod;
        return BattleTeamManager.Instance.warPods.Find (p => p.name != "DummyPod");
    }

    public void EndTurn ()
    {
        // a defeated team waits for a revive
        if (stopped || HealthMeterManager.Instance.GetCurrentHealth () <= 0)
        {
            stopped = true;
            return;
        }

        // the player's turn ends: the war pods' effects tick
        if (enemyTurn == 0)
        {
            BattleTeamManager.Instance.warPods.ForEach (p => p.ProcessStatusEffects ());
            turnOrder = SpawnManager.Instance.GetActiveTiles (BlockType.ENEMY).FindAll (t => t is Enemy).ConvertAll (t => (Enemy)t);
        }

        do { enemyTurn++; } while (enemyTurn <= turnOrder.Count && !turnOrder[enemyTurn - 1].gameObject.activeInHierarchy);

        if (enemyTurn > turnOrder.Count)
        {
            ResetTurns ();
            if (OnEndTurn != null)
                OnEndTurn ();
            SpawnManager.Instance.CascadeTurn ();
            return;
        }

        Enemy actor = turnOrder[enemyTurn - 1];
        // an enemy in stasis skips its action; its turn still ends and its effects tick
        if (actor.HasStatusEffect (StatusEffect.STASIS))
            actor.DeductActionCount ();
        else
            actor.SequenceAction ();
    }

    // the turn back to the player
    public void ResetTurns ()
    {
        enemyTurn = 0;
        turnOrder.Clear ();
    }

    public void ResumeCombat ()
    {
        stopped = false;
    }
}
