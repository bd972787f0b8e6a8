/*
 * Serializable level category: MainCampaign (0) or Event (1).
 */
using System;

[Serializable]
public enum LevelType
{
    MainCampaign,
    Event
}
