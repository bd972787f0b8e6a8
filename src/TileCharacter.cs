/*
 * Base class for grid enemies and blocks. InitializeStats picks level stats and copies them into
 * combat data. It then spawns a pooled health bar, sets the tile sprites, resets turns, status
 * effects and damage scaling, and plays the spawn animation. While enabled, it clears hits
 * received and counts turns at each end-of-turn event. Despawn reports the destruction, returns
 * the bar to the pool and defers to the base class.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.Events;
using PathologicalGames;

public class TileCharacter : CombatCharacter 
{
    [Header("Health Bar Settings")]
    protected EnemyHealthBar enemyHealthBar;
    public int healthVariance = 0;

    [SerializeField]
    private SpriteAtlas tileAtlas;
    [SerializeField]
    private SpriteRenderer tile;
    [SerializeField]
    private SpriteRenderer flashTile;
    [SerializeField]
    protected CharacterStats characterStats;

    public UnityEvent onTurnCount;
    public string spawnInSound = string.Empty;
    public float healthBarWidth = 1f;
    public float healthBarOffset = -.45f;
    public int bounceDamp = 1;
        
    // This is a default, but can be overidden
    public virtual void OnEnable()
    {
        CombatManager.OnEndTurn += ClearDamageScaling;
        CombatManager.OnEndTurn += CountTurns;
        HookToHorcrux();
    }

    // This is a default, but can be overidden
    public virtual void OnDisable()
    {
        // These must mirror the subscriptions in OnEnable; re-enabling without removing them would
        // add duplicate handlers.
        CombatManager.OnEndTurn -= ClearDamageScaling;
        CombatManager.OnEndTurn -= CountTurns;
    }

    /// <summary>
    /// Sets the combat data from stat list.
    /// </summary>
	public override void InitializeStats (Character _warPodData, int _level)
	{
        int _visLevel = _level;

        // Levels past the end of the list use the last entry: with 5 stats, level 8 gives index 4,
        // and level 0 or below clamps to index 0.
        if (_level - 1 >= characterStats.statList.Count)
        {
            _visLevel = characterStats.statList.Count;
        }

        characterData = characterStats.statList[Mathf.Clamp(_visLevel - 1, 0, int.MaxValue)];
        characterData.level = _visLevel;

        // Combat data is cloned once and then refreshed in place on later initializations.
        if (combatData == null)
        {
            combatData = characterData.CloneCharacter();
        }
        else
        {
            combatData.CopyValues(characterData);
        }
   
        SetupHealthBar();
        SetupTiles();
        ResetTurns();
        RemoveAllStatusEffects();
        ClearDamageScaling();
        if (spawnInSound != string.Empty)
        {
            AudioManager.Instance.Play(spawnInSound);
        }
        anim.Play("SpawnIn");
	}

    public void SpawnedIn()
    {
        enemyHealthBar.ToggleVisibility(true);
    }

    private void SetupHealthBar()
    {
        enemyHealthBar = PoolManager.Pools["Effects"].Spawn("EnemyHealthBar").GetComponent<EnemyHealthBar>();
        // The bar's maximum is the level's base hp, not the current combat hp.
        enemyHealthBar.SetupEnemyHealthBar(center, healthBarOffset, healthBarWidth, characterData.hp);
    }

    public override void UpdateHealthRenderer (int damageDelta)
    {
        if (enemyHealthBar != null)
        {
            enemyHealthBar.UpdateHealthBar(combatData.hp, characterData.hp);
        }
    }

    private void SetupTiles()
    {
        if (tileAtlas && tile)
        {
            // The sprite name is the color type name plus StretchTile; flashTile copies it so the
            // flash matches.
            tile.sprite = tileAtlas.GetSprite(characterData.colorType.ToString() + "StretchTile");
            flashTile.sprite = tile.sprite;
        }
    }

    private void ResetTurns()
    {
        turnCount = 1;
        if (onTurnCount != null)
        {
            onTurnCount.Invoke();
        }
    }

    private void CountTurns()
    {
        // Turns are counted only when the combat manager reports enemy turn 0 or 1.
        if (CombatManager.Instance.GetCurrentEnemyTurn() == 0 || CombatManager.Instance.GetCurrentEnemyTurn() == 1)
        {
            turnCount++;
            if (onTurnCount != null)
            {
                onTurnCount.Invoke();
            }
        }
    }

    private void ClearDamageScaling()
    {
        hitsReceived = 0;
    }

    public override void Despawn()
    {
        // Only the ENEMY and BLOCK types are reported; the bar is despawned once and then nulled,
        // so a repeat call skips it.
        if (blockType == BlockType.ENEMY)
        {
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnEnemyDestroyed);
        }
        else if (blockType == BlockType.BLOCK)
        {
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnBlockDestroyed);
        }
        if (enemyHealthBar)
        {
            PoolManager.Pools["Effects"].Despawn(enemyHealthBar.transform);
            enemyHealthBar = null;
        }
        base.Despawn();
    }

    protected virtual void OnMouseUpAsButton()
    {
        // Taps are ignored while time is paused or the domination shop is open.
        if (Time.timeScale != 0 && !Dominance.DominanceShop.Instance.isActive)
        {
            Targeter.Instance.SetTarget(this);
        }
    }

    private void HookToHorcrux()
    {
        if (hookToHorcrux)
        {
            HorcruxManager.Instance.SetBeneficiary(center);
        }
    }
}
