/*
 * Holds the data for one bulletin row, an optional image and per-language body text with spacing,
 * and applies it to the row's UI. BulletinManager calls RenderSubcontent on pooled rows and passes
 * the language index it chose.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Data for one row, read from the news packet.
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
    /// The textSize parameter is stored in fontSize.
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
        this.bodyText = bodyText;
        this.topMargin = topMargin;
        this.contentSpacing = contentSpacing;
    }
}

/// <summary>
/// The component on the bulletin's subcontent template: an optional image over a body text.
/// </summary>
public class SubcontentRenderer : MonoBehaviour
{
    [Header("Image")]
    public Image image;
    public LayoutElement imageLayout;

    [Header("Text")]
    public Text bodyLabel;

    [Header("Spacing")]
    public LayoutElement topMargin;
    public LayoutElement contentSpacing;

    /// <summary>
    /// language indexes bodyText directly, so every non-empty list must have an entry at that
    /// index.
    /// </summary>
    public void RenderSubcontent(SubContent content, int language)
    {
        image.gameObject.SetActive(content.hasImage);
        if (content.hasImage)
        {
            // HeroAtlas and LootAtlas read from the character and loot utilities; every other load
            // type is treated as a Resources path.
            switch (content.imageLoadType)
            {
                case ImageLoadType.HeroAtlas:
                    image.sprite = CharacterDataUtility.Instance.GetCard(content.hero);
                    break;
                case ImageLoadType.LootAtlas:
                    image.sprite = LootDataUtility.Instance.GetIcon(content.loot);
                    break;
                default:
                    image.sprite = Resources.Load<Sprite>(content.imagePath);
                    break;
            }
            imageLayout.preferredHeight = content.imageHeight;
            // A sprite that fails to load hides the image rather than an empty white box.
            if (image.sprite == null)
                image.gameObject.SetActive(false);
        }

        // Null or empty body text hides the label instead of indexing an empty list.
        bool hasText = content.bodyText != null && content.bodyText.Count > 0;
        bodyLabel.gameObject.SetActive(hasText);
        if (hasText)
        {
            bodyLabel.text = content.bodyText[language];
            bodyLabel.fontSize = content.fontSize;
            bodyLabel.alignment = content.textAlignment;
        }

        // The spacers' preferred heights set the gap above the row and between its parts when the
        // layout is rebuilt.
        topMargin.preferredHeight = content.topMargin;
        contentSpacing.preferredHeight = content.contentSpacing;
    }
}
