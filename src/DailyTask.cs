/// <summary>
/// Serializable daily task kinds; CompleteAll is 0, so a default-initialised field reads as
/// CompleteAll.
/// </summary>
[System.Serializable]
public enum DailyTask
{
    CompleteAll,
    CheckCommunity,
    GetTotalDamage,
    GetTotalDamageInOneTurn,
    UseSuper,
    PlayLevel,
    UseStamina,
    KillEnemies,
    CompleteMission,
    WatchAd,
    BreakBlocks,
    SpendCoin,
}
