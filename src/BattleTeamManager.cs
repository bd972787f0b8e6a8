using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's team on the battlefield: three war pods, left to right. A pod named "DummyPod"
/// holds an empty slot.
/// </summary>
public class BattleTeamManager : MonoBehaviour
{
    private static BattleTeamManager _instance = null;
    public static BattleTeamManager Instance { get { return _instance; } }

    public List<CombatCharacter> warPods = new List<CombatCharacter>();

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    public int GetPodID (CombatCharacter pod)
    {
        return warPods.IndexOf (pod);
    }

    public void ReviveWarPods ()
    {
        foreach (CombatCharacter pod in warPods)
        {
            if (pod.name != "DummyPod")
                pod.Revive ();
        }
    }
}
