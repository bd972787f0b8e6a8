/// <summary>
/// Values for a test special event (SpecialEventData's test constructor).
/// </summary>
public static class GameEditorSettings
{
    public static int testLeaderboardId = 1;

    public static int testEnemyStartLevel = 1;
    public static int testBlockStartLevel = 1;
    public static int testEnemyLevelScaling = 1;
    public static int testBlockLevelScaling = 1;

    public static Loot testEventLoot = Loot.PlasmaOrb;

    public static int testDominationBossEveryXWave = 5;
    public static int testDominationBossCount = 1;

    // Read with the invariant culture by SpecialEventManager.
    public static string endDate = "2030-01-01T00:00:00";

    public static ColorType testColorBonus = ColorType.Red;
    public static Google2u.RaceDB.rowIds testRaceBonus = Google2u.RaceDB.rowIds.Block;
}
