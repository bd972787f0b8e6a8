using System;
using System.Collections.Generic;

/// <summary>
/// The Mob Boss event as read from the title data key "MobBossEventData".
/// </summary>
[Serializable]
public class MobBossData
{
    public bool eventActive;
    public string minAppVersion;
    public string bossName;
    public string endDate;
    /// <summary>
    /// Resources path of the boss level that Play starts.
    /// </summary>
    public string levelPath;
    public List<Prize> rewardList = new List<Prize>();

    /// <summary>
    /// A prize tier: claimable once the global total reaches its threshold.
    /// </summary>
    [Serializable]
    public class Prize
    {
        public int threshold;
        public Reward reward;
    }
}
