using UnityEngine;

/// <summary>
/// One mission. Its skill levels and duration grow with the difficulty multiplier; the details
/// screen divides the team's skill totals by the scaled levels.
/// </summary>
[System.Serializable]
public class MissionData
{
    public int id;
    public string title;
    public float difficulty = 1f;
    public float baseSuccessRate = 30f;
    public int combatLevel = 1;
    public int intelLevel = 1;
    public int supportLevel = 1;
    public int medicLevel = 1;
    public int durationMinutes = 60;
    public int coinReward = 100;
    public int expReward = 10;

    /// <summary>
    /// The mission's difficulty, one more level for every ten player levels.
    /// </summary>
    public float GetDifficultyScalingMultiplier()
    {
        return difficulty + (PlayerDataManager.Instance.GetPlayerLevel() - 1) / 10f;
    }

    public int scaledCombatLevel { get { return Scale(combatLevel); } }
    public int scaledIntelLevel { get { return Scale(intelLevel); } }
    public int scaledSupportLevel { get { return Scale(supportLevel); } }
    public int scaledMedicLevel { get { return Scale(medicLevel); } }

    /// <summary>
    /// 0 combat, 1 intel, 2 support, 3 medic: the skill with the lowest level, which adds the most
    /// success a point; the first one wins a tie.
    /// </summary>
    public int lowestSkillIndex
    {
        get
        {
            int[] levels = { combatLevel, intelLevel, supportLevel, medicLevel };
            int index = 0;
            for (int i = 1; i < levels.Length; i++)
            {
                if (levels[i] < levels[index]) index = i;
            }
            return index;
        }
    }

    private int Scale(int level)
    {
        return Mathf.Max(1, Mathf.RoundToInt(level * GetDifficultyScalingMultiplier()));
    }
}
