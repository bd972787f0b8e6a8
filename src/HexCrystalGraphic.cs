/// <summary>
/// Crystal artwork tiers, ordered from Handful (0) up to Vault (5).
/// </summary>
public enum HexCrystalGraphic
{
    Handful,
    Bag,
    Bucket,
    Crate,
    Chest,
    Vault
}
