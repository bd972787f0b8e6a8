/*
 * Destroys a block tile in one of three ways. A normal destroy spawns one pooled splash orb for
 * the last active war pod, plus a second orb when the star check passes. An enemy destroy credits
 * a single orb to that enemy, and a hostile explosion drains health instead.
 */
using UnityEngine;
using PathologicalGames;

public class Block : TileCharacter
{
    public void Charge()
    {
        anim.Play("Charge");
    }

    private void SpawnSplashOrb() 
    {
        // Under the endless domination no-plasma rule the orb is skipped, but Destroy still
        // removes the block.
        if (SpawnManager.Instance.levelData.gamePlayType == GamePlayType.DominationEndless)
        {
            if (DominationEventManager.Instance.eventData.dominationRule == Dominance.DominationRule.NoPlasma)
            {
                return;
            }
        }

        Transform splashOrb = PoolManager.Pools["Attacks"].Spawn("SplashOrb", center.position, Quaternion.identity);
        splashOrb.GetComponent<CharacterAction>().InitializeAction(CombatManager.Instance.GetLastActiveWarPod(), 0, ActionTarget.DEFAULT);
    }

    private void SpawnEnemySplashOrb(CombatCharacter c)
    {
        Transform splashOrb = PoolManager.Pools["Attacks"].Spawn("SplashOrb", center.position, Quaternion.identity);
        splashOrb.GetComponent<CharacterAction>().InitializeAction(c, 0, ActionTarget.DEFAULT);
    }	

    public void HostileExplosion()
    {
         // Integer division by three: a total health of 100 removes 33.
         HealthMeterManager.Instance.UpdateHealth(-(HealthMeterManager.Instance.GetTotalHealth() / 3));
         RippleEffect.Instance.EmitRipple(center.position, DimensionSpace.World);
         base.Destroy();
    }

	public override void Destroy()
	{
        SpawnSplashOrb();
        if (AbilityManager.Instance.SbammuzStarCheck())
        {
            SpawnSplashOrb();
        }
        base.Destroy();
	}

    public void DestroyByEnemy(CombatCharacter c)
    {
        SpawnEnemySplashOrb(c);
        base.Destroy();
    }
}
