using System;
using UnityEngine;

/// <summary>
/// Contains all the data needed for the Special Events, including availability and the game settings.
/// </summary>
[SerializeField]
public struct SpecialEventData
{
    [SerializeField]
    public bool eventActive;
    [SerializeField]
    public string minAppVersion;
    [SerializeField]
    public string eventName;
    //Type of event that determines the kind of gameplay
    [SerializeField]
    public SpecialEventType eventType;

    /// <summary>
    /// Unique number of leaderboards to keep track of which ones are complete
    /// </summary>
    [SerializeField]
    public int leaderboardVersion;

    //Level Data
    [SerializeField]
    public int levelCount;
    [SerializeField]
    public int enemyStartLevel;
    [SerializeField]
    public int blockStartLevel;
    [SerializeField]
    public int enemyLevelScaling;
    [SerializeField]
    public int blockLevelScaling;

    // The event loot
    [SerializeField]
    public Loot eventLoot;

    //Domination boss spawn
    [SerializeField]
    public int dominationBossEveryXWave;
    [SerializeField]
    public int dominationBossCount;

    // End of Special Event
    [SerializeField]
    public string endDate;
   
    /// <summary>
    /// Create default Special Event Data
    /// </summary>
    public SpecialEventData(bool _eventActive)
    {
        // C# requires this struct constructor to assign every field, so any new field needs a
        // default here too. Most test values come from GameEditorSettings.
        eventActive = _eventActive;
        // The running build's own version is used as the minimum.
        minAppVersion = Application.version;
        // In English this shows on the button as "TEST EVENT".
        eventName = "Test Event";
        //Type of event
        eventType = SpecialEventType.CompetitiveLeaderboard;

        //PVP or leaderboard data
        leaderboardVersion = GameEditorSettings.testLeaderboardId;

        //Level Data
        levelCount = 1;
        enemyStartLevel = GameEditorSettings.testEnemyStartLevel;
        blockStartLevel = GameEditorSettings.testBlockStartLevel;
        enemyLevelScaling = GameEditorSettings.testEnemyLevelScaling;
        blockLevelScaling = GameEditorSettings.testBlockLevelScaling;

        //Event loot
        eventLoot = GameEditorSettings.testEventLoot;

        //Domination boss spawn
        dominationBossEveryXWave = GameEditorSettings.testDominationBossEveryXWave;
        dominationBossCount = GameEditorSettings.testDominationBossCount;

        // End of Special Event
        endDate = GameEditorSettings.endDate;

        // Building a default record also sets the global paradigm, so GameParadigmManager.Instance
        // must exist, and game state outside this struct changes.
        GameParadigmManager.Instance.SetParadigm(new Paradigm(GameEditorSettings.testColorBonus, GameEditorSettings.testRaceBonus));
    }

}
