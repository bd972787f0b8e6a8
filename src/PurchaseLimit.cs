/// <summary>
/// How many of a shop card's items can be bought. Saved as integers in card data, so add new
/// limits at the end.
/// </summary>
public enum PurchaseLimit
{
    Daily,
    EventLimited,
    Promo,
    Infinite
}
