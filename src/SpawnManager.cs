using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using BoardUtilities;

/// <summary>
/// Spawns the level's waves on the grid from the "Tiles" pool (prefabs named as SpawnType), at
/// the level each SpawnData gives for the difficulty, keeps the live tiles, starts the next wave
/// when the enemies are gone and drops cascade blocks each round of a Cascade level.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    private static SpawnManager _instance = null;
    public static SpawnManager Instance { get { return _instance; } }

    public LevelData levelData;
    [SerializeField]
    private int difficulty;             // 0 easy, 1 medium, 2 hard

    [Header("Grid")]
    [SerializeField]
    private Vector3 gridOrigin;
    [SerializeField]
    private float cellSize = 1f;
    [SerializeField]
    private int columns = 5;
    [SerializeField]
    private float dropHeight = 3f;      // tiles drop into their cell from this far above

    private int currentWave;
    private bool skipCascade;
    private List<TileCharacter> activeTiles = new List<TileCharacter>();

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    void Start ()
    {
        if (levelData == null)
            levelData = GameManager.Instance.GetCurrentLevelData ();
        // a campaign stage is played at the level's stars: 0 easy, 1 medium, 2 or more hard
        if (levelData.levelType == LevelType.MainCampaign)
            difficulty = levelData.starsAchieved;
        NextWave ();
    }

    public int GetCurrentWave ()
    {
        return currentWave;
    }

    public List<TileCharacter> GetActiveTiles (BlockType type)
    {
        return activeTiles.FindAll (t => t.blockType == type && t.gameObject.activeInHierarchy);
    }

    public void SkipCascadeTurn ()
    {
        skipCascade = true;
    }

    // a tile left the grid; the wave is cleared with its last enemy or barrier
    public void Despawn (GameObject tile, BlockType type)
    {
        activeTiles.RemoveAll (t => t.root.gameObject == tile);

        if (type != BlockType.BLOCK && !activeTiles.Exists (t => t.blockType != BlockType.BLOCK && t.gameObject.activeInHierarchy))
        {
            PlayerActionTracker.Instance.ReportAction (PlayerAction.OnAllEnemiesCleared);
            Invoke ("NextWave", 1f);
        }
    }

    private void NextWave ()
    {
        currentWave++;
        List<SpawnData> wave = levelData.spawnDatas.FindAll (s => s.wave == currentWave);

        if (wave.Count == 0)
        {
            if (EndGameManager.Instance)
                EndGameManager.Instance.ShowVictory ();
            return;
        }

        if (currentWave <= 10)
            PlayerActionTracker.Instance.ReportAction (PlayerAction.OnWave1Start + (currentWave - 1));

        foreach (SpawnData data in wave)
        {
            for (int i = 0; i < data.quantity; i++)
                SpawnTile (data.spawn.ToString (), data.Level (difficulty));
        }
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnEnemiesSpawned);
    }

    // a Cascade level drops min to max colour blocks at the start of each round, unless a revive skipped it
    public void CascadeTurn ()
    {
        if (levelData.gamePlayType != GamePlayType.Cascade)
            return;

        if (skipCascade)
        {
            skipCascade = false;
            return;
        }

        int level = levelData.spawnDatas.Count > 0 ? levelData.spawnDatas[0].Level (difficulty) : 1;
        int count = Random.Range (levelData.minCascadeBlockSpawn, levelData.maxCascadeBlockSpawn + 1);
        for (int i = 0; i < count; i++)
            SpawnTile (((ColorBlockType)Random.Range (0, 5)).ToString (), level);
    }

    private void SpawnTile (string prefabName, int level)
    {
        CellCoordinates cell = GridUtility.FreeCell (activeTiles, columns);
        Vector3 cellPos = GridUtility.CellToWorld (cell, gridOrigin, cellSize);

        Transform spawned = PoolManager.Pools["Tiles"].Spawn (prefabName, cellPos + Vector3.up * dropHeight, Quaternion.identity);
        TileCharacter tile = spawned.GetComponent<TileCharacter> ();
        tile.coordinates = cell;
        activeTiles.Add (tile);
        tile.InitializeStats (null, level);
        tile.LerpToPosition (cellPos);
    }
}
