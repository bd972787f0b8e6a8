using System;

/// <summary>
/// One shop card as an event shop lists it; Purchasable.InitializeFromData copies these fields.
/// </summary>
[Serializable]
public class PurchasableData
{
    public PurchaseType purchaseType;
    public PurchaseLimit purchaseLimit;
    public Currency currency;
    public Loot lootCurrency;
    public int cost;
    public int totalItems;

    public Google2u.CharacterNameDB.rowIds heroName;
    public Rarity rarity;
    public Loot loot;
    public int lootQuantity = 1;

    public int consumableCount;
    public HexCoinGraphic hexCoinGraphic;
    public HexCrystalGraphic hexCrystalGraphic;
}
