/// <summary>
/// Context a card list is shown in: team, collection or combat.
/// </summary>
public enum CardListType
{
    Team,
    Collection,
    Combat
}
