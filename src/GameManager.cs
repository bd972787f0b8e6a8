using UnityEngine;

/// <summary>
/// Lives across scenes: carries the level chosen in the menu into the Game scene, and holds the
/// language that every text table is read in.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager _instance = null;
    public static GameManager Instance { get { return _instance; } }

    /// <summary>
    /// The Language index (0 is English), saved in PlayerPrefs "Language".
    /// </summary>
    public static int language = 0;

    [Header("Level")]
    [SerializeField] private LevelData currentLevelData;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) {
            Destroy (gameObject);
            return;
        }
        DontDestroyOnLoad (gameObject);
        language = PlayerPrefs.GetInt ("Language", (int)Language.English);
    }

    public void SetLevelData (LevelData levelData)
    {
        currentLevelData = levelData;
    }

    public LevelData GetCurrentLevelData ()
    {
        return currentLevelData;
    }
}
