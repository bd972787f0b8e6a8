using System.Collections.Generic;

/// <summary>
/// Loot kinds with a quantity each, same index in both lists: the loot store's save, and the
/// loot a hero rank needs.
/// </summary>
[System.Serializable]
public class LootDataList
{
    public List<Loot> loot = new List<Loot> ();
    public List<int> quantity = new List<int> ();
}
