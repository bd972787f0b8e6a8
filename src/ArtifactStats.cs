/*
 * Serializable artifact stat record with no behaviour of its own. It holds lists of power, hex
 * coin, medal and two kinds of loot costs, beside base and increment numbers for each. It also
 * keeps the unlock cost, a use limit, and name and info row identifiers.
 */
using System.Collections.Generic;

[System.Serializable]
public struct ArtifactStats
{
    public int unlockCost;
    public List<float> power;
    public List<Loot> loot0;
    public List<int> loot0Cost;
    public List<Loot> loot1;
    public List<int> loot1Cost;
    public List<int> hexCoinCost;
    public List<int> medalsCost;
    public Google2u.ArtifactDB.rowIds artifactName;
    public Google2u.ArtifactInfoDB.rowIds artifactInfo;
    public int useLimit;
    public float basePower;
    public float powerIncrement;
    public int baseHexCost;
    public int hexCostIncrement;
    public int baseMedalCost;
    public int medalCostIncrement;
    public int baseLoot0Cost;
    public int loot0CostIncrement;
    public int baseLoot1Cost;
    public int loot1CostIncrement;
}
