/*
 * Serializable character metadata: name, maximum rank, per-rank requirement lists and cards needed
 * to unlock.
 */
using System.Collections.Generic;

[System.Serializable]
public struct CharacterMetadata
{
    public string name;
    public int maxRank;
    public List<LootDataList> rankRequirements;
    public int cardsToUnlock;
}
