using System;
using UnityEngine;

/// <summary>
/// Keeps when each three-star campaign level started its quick loot cooldown.
/// </summary>
public class QuickLootTimeDataManager : MonoBehaviour
{
    private static QuickLootTimeDataManager _instance = null;
    public static QuickLootTimeDataManager Instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void SaveQuickLootCooldown(DateTime time, int chapterIndex, int levelIndex)
    {
        PlayerPrefs.SetString(string.Format("QuickLootTime{0}-{1}", chapterIndex, levelIndex), TimeTools.ConvertDateTimeToString(time));
    }
}
