/*
 * Plain data bundle describing one news entry, with no behaviour of its own. It covers timing,
 * English-only and version filtering, then optional title, subtitle, time label, feature image,
 * background, hood, content panel, expansion, sub-contents and an info button. Most of these
 * optional parts carry their own has- or is- flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Google2u;

public struct NewsPacket
{
    public int days;
    public int hours;
    public bool useEnglishOnly;

    public VersionFilterType filterDelivery;
    /// <summary>
    /// In a default-constructed packet these lists and the other list fields are null, not empty,
    /// and every bool flag is false.
    /// </summary>
    public List<string> includeVersion;
    public List<string> excludeVersion;

    public bool hasTitle;
    public List<string> titleLabel;
    public Color titleColor;

    public bool hasSubtitle;
    public List<string> subtitleLabel;
    public Color subtitleLabelColor;

    public bool hasTime;
    public bool usePlayfabTimestamp;
    public string timeLabel;
    public Color timeLabelColor;

    /// <summary>
    /// Declared together with three candidate sources, featureImagePath, featureHero and
    /// featureLoot, while only the image kind is stored here.
    /// </summary>
    public ImageLoadType imageLoadType;
    public bool hasFeatureImage;
    public string featureImagePath;
    public CharacterNameDB.rowIds featureHero;
    public Loot featureLoot;
    public float featureImageHeight;
    public float featureImageOffset;

    public BGLoadType bgLoadType;
    public string bgName;
    public Color bgColor;
    public float bgAnchor;
    public float bgPivot;

    public bool hasHood;
    public Color hoodColor;
    public float hoodHeight;

    public bool hasContentBG;
    public Color contentPanelBGColor;
    public float contentBGHeight;

    public bool isExpandable;
    public float expandThreshold;

    public List<SubContent> subcontents;

    public bool hasInfoButton;
    public LinkMode linkMode;
    public string infoButtonLink;
}
