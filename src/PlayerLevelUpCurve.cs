using System.Collections.Generic;

/// <summary>
/// Total experience needed for each player level (index = level) and the reward given on reaching
/// it. The last index is the maximum level.
/// </summary>
[System.Serializable]
public class PlayerLevelUpCurve
{
    public List<int> expRequired = new List<int> () { 0, 0, 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200 };

    public List<Reward> rewards = new List<Reward> () {
        new Reward (RewardType.COIN, 0),
        new Reward (RewardType.COIN, 0),
        new Reward (RewardType.CRYSTAL, 10),
        new Reward (RewardType.CRYSTAL, 15),
        new Reward (RewardType.CRYSTAL, 20),
        new Reward (RewardType.CRYSTAL, 25),
        new Reward (RewardType.CRYSTAL, 30),
        new Reward (RewardType.CRYSTAL, 35),
        new Reward (RewardType.CRYSTAL, 40),
        new Reward (RewardType.CRYSTAL, 45),
        new Reward (RewardType.CRYSTAL, 50),
    };
}
