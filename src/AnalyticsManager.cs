using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Counts what the player does as PlayFab player statistics.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager _instance = null;
    public static AnalyticsManager Instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    /// <summary>
    /// Sends one statistic update; a failure is only logged.
    /// </summary>
    public void UpdateStatistics(string statisticName, int value)
    {
        UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest {
            Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = statisticName, Value = value } }
        };

        PlayFabClientAPI.UpdatePlayerStatistics(request,
            result => Debug.Log("Statistic updated: " + statisticName),
            error => Debug.LogWarning("Could not update statistic " + statisticName + ": " + error.ErrorMessage));
    }
}
