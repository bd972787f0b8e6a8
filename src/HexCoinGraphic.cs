/// <summary>
/// Coin artwork sizes, ordered Handful (0), Chest (1) and Vault (2).
/// </summary>
public enum HexCoinGraphic
{
    Handful,
    Chest,
    Vault
}
