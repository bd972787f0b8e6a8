/*
 * An enemy that registers with the horcrux manager while enabled and points its particles at the
 * manager's beneficiary. When disabled it unregisters and points the particles back at its own
 * center. Destroying it shows an explosion and despawns.
 */
using UnityEngine;
using PathologicalGames;

public class HorcruxBlock : Enemy 
{
    [SerializeField]
    private ParticleDirector particleDirector;

	public override void OnEnable ()
	{
		base.OnEnable ();
		HorcruxManager.Instance.AddHorcrux(this);
        // Without a beneficiary, the particle target is left unchanged.
        if (HorcruxManager.Instance.beneficiary)
        {
            particleDirector.target = HorcruxManager.Instance.beneficiary;
        }
	}

    public override void OnDisable ()
	{
		base.OnDisable ();
		HorcruxManager.Instance.RemoveHorcrux(this);
        particleDirector.target = center;
	}

    public void UnhookHorcrux()
    {
        HorcruxManager.Instance.RemoveHorcrux(this);
        Destroy();
    }

    public override void Destroy()
    {
        Transform explosion = PoolManager.Pools["Effects"].Spawn("Explosion", center.position, Quaternion.identity);
        explosion.GetComponent<Explosion>().SetupExplosion(deathExplosionSize);
        Despawn();
    }
}
