using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public enum ImageLoadType
{
    Path,
    HeroAtlas,
    LootAtlas
}

/// <summary>
/// Serializable so it can be read from news JSON and edited in the inspector.
/// </summary>
[System.Serializable]
public struct SubContent
{
    public ImageLoadType imageLoadType;
    public bool hasImage;
    public string imagePath;
    public Google2u.CharacterNameDB.rowIds hero;
    public Loot loot;
    public float imageHeight;
    public TextAnchor textAlignment;
    public int fontSize;
    public List<string> bodyText;
    public int topMargin;
    public float contentSpacing;

    /// <summary>
    /// The textSize argument is stored in fontSize; note that the argument order differs from the
    /// field order.
    /// </summary>
    public SubContent(ImageLoadType imageLoadType, bool hasImage, string imagePath, Google2u.CharacterNameDB.rowIds hero, Loot loot, float imageHeight, int textSize, TextAnchor textAlignment, List<string> bodyText, int topMargin, float contentSpacing)
    {
        this.hasImage = hasImage;
        this.imageLoadType = imageLoadType;
        this.imagePath = imagePath;
        this.hero = hero;
        this.loot = loot;
        this.imageHeight = imageHeight;
        this.fontSize = textSize;
        this.textAlignment = textAlignment;
        // The list is stored as passed, not copied, so later changes to it also show here.
        this.bodyText = bodyText;
        this.topMargin = topMargin;
        this.contentSpacing = contentSpacing;
    }
}
