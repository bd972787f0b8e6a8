/*
 * Serializable struct holding one tier's power and cost lists, two loot entries, table row IDs and
 * ability settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Google2u;

[System.Serializable]
public struct TierData
{
    public List<int> power;
    public Loot loot0;
    public List<int> loot0Cost;
    public Loot loot1;
    public List<int> loot1Cost;
    public List<int> hexCoinCost;
    /// <summary>
    /// Row IDs pick this tier's name and first description from the TechDB and TechDescriptionDB
    /// tables.
    /// </summary>
    public TechDB.rowIds name;
    public TechDescriptionDB.rowIds descript1;
    public AbilityDB.rowIds ability;
    public AbilityDescriptionDB.rowIds descript2;
    public float abilityValue;
    public int abilityLimit;
    /// <summary>
    /// Each base value pairs with an increment for power, hex coin cost and both loot costs.
    /// </summary>
    public int basePower, powerIncrement, baseHexCost, hexCostIncrement, baseLoot0Cost, loot0CostIncrement, baseLoot1Cost, loot1CostIncrement;
}
