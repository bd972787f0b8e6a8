/*
 * An action that sets its superValue to 100, tags itself Player, applies a hit to each of the
 * first three war pods not named DummyPod, then despawns immediately.
 */
using UnityEngine;

public class FullEnergyBonus : CharacterAction
{
    public override void InitializeAction(CombatCharacter data, int? overrideTargetIndex = 0, ActionTarget? targetOverride = ActionTarget.DEFAULT, bool? isSureHit = false)
    {
        base.InitializeAction(data, overrideTargetIndex, targetOverride);

        tag = "Player";

        combatData.superValue = 100f;

        for (int i = 0; i < 3; i++)
        {
            if (BattleTeamManager.Instance.warPods[i].name != "DummyPod")
            {
                ApplyHit(BattleTeamManager.Instance.warPods[i].transform, Vector3.zero, hitSound);
            }  
        }
        Despawn();
    }
}
