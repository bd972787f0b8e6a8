/*
 * Runs an enemy's turn. Each sequenced action bounces, then fires either a super attack every
 * specialAttackTurn turns or a normal attack, whose coroutine spawns pooled projectiles from
 * random spawn points.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class Enemy : TileCharacter 
{
    private int turn = 1;

	public override void SequenceAction ()
	{
        anim.Play("Bounce");
        // With specialAttackTurn 3, turns 3, 6 and 9 use the super; a hacked enemy attacks
        // normally instead.
        if (turn % characterData.specialAttackTurn == 0 && characterData.super != global::SuperAttack.NONE && !HasStatusEffect(StatusEffect.HACK))
        {
            SuperAttack();
        }
        else
        {
            Attack();
        }
        turn++;
    }


    public override IEnumerator AttackRoutine()
    {
        if (!attack)
        {
            yield return new WaitForSeconds(0.1f);
            DeductActionCount();
        }
        else if (HasStatusEffect(StatusEffect.HACK) && combatData.super != global::SuperAttack.NONE && combatData.specialAttackTurn == 1)
        {
            yield return null;
            DeductActionCount();
        }
        else
        {
            for (int shot = 0; shot < characterData.shots; shot++)
            {
                int randPoint = Random.Range(0, attackSpawnPoints.Count);

                Transform proj = PoolManager.Pools["Attacks"].Spawn(attack, attackSpawnPoints[randPoint].position, attackSpawnPoints[randPoint].rotation);
                // Each shot is tilted randomly up to 90 degrees either way, and shots are spaced
                // 0.1 s apart.
                proj.Rotate(Vector3.forward * Random.Range(-90f, 90f));

                proj.GetComponent<CharacterAction>().InitializeAction(this, 0, ActionTarget.DEFAULT);

                yield return new WaitForSeconds(.1f);
            }
        }
        StopCoroutine("AttackRoutine");
    }
}
