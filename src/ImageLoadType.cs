/// <summary>
/// Serializable image source kinds: a file path, the hero atlas or the loot atlas.
/// </summary>
[System.Serializable]
public enum ImageLoadType
{
    Path,
    HeroAtlas,
    LootAtlas
}
