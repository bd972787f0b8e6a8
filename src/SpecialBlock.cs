/*
 * An enemy block whose destroy spawns its optional special action from the SpecialActions pool at
 * its center, credited to itself. It then spawns an explosion effect and despawns; its base hp can
 * also be set directly.
 */
using UnityEngine;
using PathologicalGames;

public class SpecialBlock : Enemy 
{
    public GameObject specialAction;

    public void SetBlockHealth(int hp)
    {
        characterData.hp = hp;
    }

    public override void Destroy()
    {
        if (specialAction != null)
        {
            Transform newSpecialAction = PoolManager.Pools["SpecialActions"].Spawn(specialAction);
            newSpecialAction.position = center.position;
            newSpecialAction.GetComponent<CharacterAction>().InitializeAction(this, 0, ActionTarget.DEFAULT);
        }

        Transform explosion = PoolManager.Pools["Effects"].Spawn("Explosion", center.position, Quaternion.identity);
        explosion.GetComponent<Explosion>().SetupExplosion(deathExplosionSize);

        Despawn();
    }
}
