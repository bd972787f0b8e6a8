/*
 * Keeps one shared list of mission definitions, reachable through Instance once Awake has run. The
 * list starts with four missions whose ids run 0 to 3 in list order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the missions the mission list shows.
/// </summary>
public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Wrapping the list in a serializable class lets Unity save and show it as one field.
    /// </summary>
    [System.Serializable]
    public class MissionDataList
    {
        public List<MissionData> list = new List<MissionData>();
    }

    private static MissionManager _instance = null;
    public static MissionManager Instance { get { return _instance; } }

    [Header("Missions")]
    public MissionDataList missionDataList = new MissionDataList { list = {
        new MissionData { id = 0, title = "Scout the Ridge", difficulty = 1f, baseSuccessRate = 40f, combatLevel = 2, intelLevel = 1, supportLevel = 2, medicLevel = 3, durationMinutes = 30, coinReward = 100, expReward = 10 },
        new MissionData { id = 1, title = "Supply Run", difficulty = 1f, baseSuccessRate = 35f, combatLevel = 3, intelLevel = 2, supportLevel = 1, medicLevel = 2, durationMinutes = 60, coinReward = 150, expReward = 15 },
        new MissionData { id = 2, title = "Rescue the Medics", difficulty = 2f, baseSuccessRate = 30f, combatLevel = 3, intelLevel = 3, supportLevel = 2, medicLevel = 1, durationMinutes = 120, coinReward = 300, expReward = 30 },
        new MissionData { id = 3, title = "Storm the Outpost", difficulty = 3f, baseSuccessRate = 20f, combatLevel = 1, intelLevel = 3, supportLevel = 3, medicLevel = 2, durationMinutes = 240, coinReward = 600, expReward = 60 },
    } };

    void Awake()
    {
        // The first manager to wake claims Instance. Any later one finds Instance pointing
        // elsewhere and destroys its whole GameObject, so every other component on that object
        // goes with it.
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }
}
