using Google2u;

/// <summary>
/// A struct: a copy taken from a list must be written back for a change to stick. Only the fields
/// of its reward type are meaningful (heroName for HERO, loot for LOOT, techType and techTierIndex
/// for TECH).
/// </summary>
[System.Serializable]
public struct Reward
{
    public RewardType rewardType;
    public int quantity;
    public CharacterNameDB.rowIds heroName;
    public Loot loot;
    public TechType techType;
    public int techTierIndex;
    public bool isNew;

    public Reward (RewardType _rewardType, int _quantity) : this ()
    {
        rewardType = _rewardType;
        quantity = _quantity;
    }

    public Reward (CharacterNameDB.rowIds _heroName, int _quantity, bool _isNew) : this (RewardType.HERO, _quantity)
    {
        heroName = _heroName;
        isNew = _isNew;
    }

    public Reward (Loot _loot, int _quantity, bool _isNew) : this (RewardType.LOOT, _quantity)
    {
        loot = _loot;
        isNew = _isNew;
    }
}
