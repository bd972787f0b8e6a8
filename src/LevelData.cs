/*
 * Holds one level's settings as a Unity asset: campaign position, stamina cost, spawn waves,
 * special-block settings and rewards. Spawn entries and special-block entries each store three
 * difficulty levels, and Level picks one of them.
 */
using System.Collections.Generic;
using UnityEngine;
using Google2u;

[System.Serializable]
[CreateAssetMenu]
public class LevelData : ScriptableObject
{
    public string notes;
    public int backgroundIndex;

    public LevelType levelType;
    public GamePlayType gamePlayType;


    public int minCascadeBlockSpawn;
    public int maxCascadeBlockSpawn;
    public ChapterDB.rowIds chapter;
    public int chapterIndex;
    public int levelIndex;

    public int staminaCost;


    public List<SpawnData> spawnDatas;
    public SpecialBlockData[] specialBlockDatas;


    public string specialSceneName = string.Empty;
    public bool hasFirstWinRewards = false;

    /// <summary>
    /// Reads the star count from saved player progress on every access. Only MainCampaign levels do
    /// this, so only they need PlayerDataManager.Instance to be set. Any other level type returns
    /// 3.
    /// </summary>
    public int starsAchieved
    {
        get
        {
            if (levelType == LevelType.MainCampaign)
                return PlayerDataManager.Instance.GetPlayerStarsForLevel(chapterIndex, levelIndex);
            else
                return 3;
        }
    }


    public List<Reward> firstWinRewards;
    public List<Reward> rewards;

    public Rarity chestRarity;

    public bool loadSpecialSceneOnFirstWin = false;
}

[System.Serializable]
public struct SpecialBlockData
{
    public SpecialBlockType specialBlock;
    public float specialBlockChances;
    public int easyLevel;
    public int mediumLevel;
    public int hardLevel;
    public int quantity;

    /// <summary>
    /// Difficulty 0 returns easyLevel and 1 returns mediumLevel. Any other value returns hardLevel,
    /// including negative values, so Level(5) and Level(-1) both give hardLevel.
    /// </summary>
    public int Level(int difficulty)
    {
        if (difficulty == 0)
        {
            return easyLevel;
        }
        else if (difficulty == 1)
        {
            return mediumLevel;
        }
        else
        {
            return hardLevel;
        }
    }
}


[System.Serializable]
public struct SpawnData
{
    public int wave;
    public SpawnType spawn;

    public ColorBlockType colorBlockList;
    public SpecialBlockType specialBlockList;
    public EnemyType enemyList;

    public int quantity;
    public BlockType blockType;

    public int easyLevel;
    public int mediumLevel;
    public int hardLevel;

    /// <summary>
    /// Uses the same difficulty mapping as SpecialBlockData.Level, so 2 or any other value falls
    /// back to hardLevel.
    /// </summary>
    public int Level(int difficulty)
    {
        if(difficulty == 0)
        {
            return easyLevel;
        }
        else if(difficulty == 1)
        {
            return mediumLevel;
        }
        else
        {
            return hardLevel;
        }
    }
}
