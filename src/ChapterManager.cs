using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the campaign's chapters, so it can tell whether the level being played is the newest one
/// the player has unlocked (the one whose win moves progress forward).
/// </summary>
public class ChapterManager : MonoBehaviour
{
    private static ChapterManager _instance = null;
    public static ChapterManager Instance { get { return _instance; } }

    [Header("Chapters")]
    [SerializeField] private List<ChapterData> chapters = new List<ChapterData>();

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    /// <summary>
    /// Progress counts the campaign levels cleared, so the latest level is the one whose place
    /// across all chapters equals the progress: with 10 levels a chapter, C1L2 is latest at 12.
    /// </summary>
    public bool isLatestLevel
    {
        get
        {
            LevelData level = GameManager.Instance.GetCurrentLevelData();
            int place = level.levelIndex;
            for (int i = 0; i < level.chapterIndex && i < chapters.Count; i++)
                place += chapters[i].levels.Count;
            return place == PlayerDataManager.Instance.GetPlayerProgress();
        }
    }
}
