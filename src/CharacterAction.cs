using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// A spawned attack, orb or special action. InitializeAction takes its owner's combat data and
/// picks the target; the action then travels there, hits it through ApplyHit and despawns. While
/// it is its owner's turn, each action keeps one of the owner's action counts, so the turn ends
/// when the last one is done.
/// </summary>
public class CharacterAction : MonoBehaviour
{
    [Header("Hit")]
    [SerializeField]
    private ActionIntent actionIntent = ActionIntent.ATTACK;
    [SerializeField]
    private int burnBonus, cryoBonus, shockBonus, acidBonus;
    [SerializeField]
    private List<StatusEffect> applyStates = new List<StatusEffect>();
    [SerializeField]
    private List<StatusEffect> nullifyStates = new List<StatusEffect>();
    public string hitSound = string.Empty;

    [Header("Travel")]
    [SerializeField]
    private float travelTime = 0.5f;
    [SerializeField]
    private string poolName = "Attacks";   // the pool this action despawns to

    public Character combatData;
    private CombatCharacter owner;
    private Transform target;
    private bool isSureHit;
    private bool countsAction;
    private Vector3 origin;
    private float elapsed;

    public virtual void InitializeAction(CombatCharacter data, int? overrideTargetIndex = 0, ActionTarget? targetOverride = ActionTarget.DEFAULT, bool? isSureHit = false)
    {
        owner = data;
        combatData = data.combatData;
        this.isSureHit = isSureHit == true;
        origin = transform.position;
        elapsed = 0f;
        target = PickTarget();

        if (data.CompareTag("Player"))
        {
            CombatManager.Instance.SetLastActiveWarPod(data);
        }

        countsAction = CombatManager.Instance.IsTakingTurn(data);
        if (countsAction)
        {
            data.AddActionCount();
        }
        if (target == null)
        {
            Despawn();
        }
    }

    // war pods go for the targeted enemy while it lives (a plasma eater draws their splash orbs), the others for a war pod
    private Transform PickTarget()
    {
        if (!owner.CompareTag("Player"))
        {
            List<CombatCharacter> pods = BattleTeamManager.Instance.warPods.FindAll(p => p.name != "DummyPod");
            return pods[Random.Range(0, pods.Count)].transform;
        }

        List<TileCharacter> enemies = SpawnManager.Instance.GetActiveTiles(BlockType.ENEMY);
        if (actionIntent == ActionIntent.SPLASHDAMAGE)
        {
            TileCharacter eater = enemies.Find(e => e is PlasmaEaterEnemy);
            if (eater != null)
            {
                PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPlasmaEaterAttract);
                return eater.transform;
            }
        }

        TileCharacter targeted = Targeter.Instance.target;
        if (targeted != null && targeted.gameObject.activeInHierarchy && targeted.GetHP() > 0)
        {
            return targeted.transform;
        }
        return enemies.Count > 0 ? enemies[Random.Range(0, enemies.Count)].transform : null;
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }

        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(origin, target.position, elapsed / travelTime);

        if (elapsed >= travelTime)
        {
            Transform hitTarget = target;
            target = null;
            if (hitTarget.gameObject.activeInHierarchy)
            {
                ApplyHit(hitTarget, hitTarget.position, hitSound);
            }
            Despawn();
        }
    }

    /// <summary>
    /// Builds the hit from the owner's data and this action's settings and hands it to the target.
    /// </summary>
    public void ApplyHit(Transform _target, Vector3 hitPoint, string _hitSound)
    {
        CombatCharacter victim = _target.GetComponent<CombatCharacter>();
        HitData hit = new HitData();
        hit.actionIntent = actionIntent;
        hit.colorType = combatData.colorType;
        hit.burnBonus = burnBonus;
        hit.cryoBonus = cryoBonus;
        hit.shockBonus = shockBonus;
        hit.acidBonus = acidBonus;
        hit.applyStates = applyStates;
        hit.nullifyStates = nullifyStates;
        hit.isSureHit = isSureHit;
        hit.scalableDamage = owner.CompareTag("Player");
        hit.reportTotalDamage = owner.CompareTag("Player") && victim.blockType != BlockType.WARPOD;

        switch (actionIntent)
        {
            case ActionIntent.ATTACK: hit.hitValue = owner.GetNetAttackDamage(); break;
            case ActionIntent.SPLASHDAMAGE: hit.hitValue = owner.GetNetSplashDamage(); break;
            case ActionIntent.SUPERDAMAGE: hit.hitValue = owner.GetNetSuperDamage(combatData.superValue); break;
            default: hit.hitValue = Mathf.CeilToInt(combatData.superValue); break;
        }

        if (!string.IsNullOrEmpty(_hitSound))
        {
            AudioManager.Instance.Play(_hitSound, 0f, hitPoint);
        }

        victim.TakeHit(hit);
    }

    public void Despawn()
    {
        target = null;
        PoolManager.Pools[poolName].Despawn(transform);

        if (countsAction)
        {
            countsAction = false;
            owner.DeductActionCount();
        }
    }
}
