/*
 * Declares lockable pages and a serializable lock entry: a feature, a progress-or-level
 * requirement kind, a minimum value and a prompt row identifier.
 */
using PlayFab;
using System;
using UnityEngine;

public enum Feature
{
    HeroPage,
    LootPage,
    TechPage,
    ShopPage
}

[Serializable]
public struct FeatureLock
{
    public Feature feature;
    public FeatureLockRequirement requirementType;
    public int requirementMinValue;
    public Google2u.PromptsDB.rowIds prompt;
}

public enum FeatureLockRequirement
{
    Progress,
    Level
}
