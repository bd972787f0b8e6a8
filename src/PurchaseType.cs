/// <summary>
/// What a shop card sells. Saved as integers in card data, so add new types at the end.
/// </summary>
public enum PurchaseType
{
    Chest,
    Coin,
    Crystal,
    Hero,
    Loot
}
