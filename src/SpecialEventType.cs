/// <summary>
/// Kind of gameplay of a special event. Stored as a number in the event's title data.
/// </summary>
public enum SpecialEventType
{
    LootFarming,
    CompetitiveLeaderboard
}
