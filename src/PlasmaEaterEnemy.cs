using UnityEngine;

public class PlasmaEaterEnemy : Enemy {

	public override void OnEnable()
	{
		base.OnEnable();
		// Unsubscribed in OnDisable so a disabled or pooled enemy stops reacting to the static
		// event.
		PlayerActionTracker.OnPlayerAction += HandlePlayerActionDel;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		PlayerActionTracker.OnPlayerAction -= HandlePlayerActionDel;
	}

	void HandlePlayerActionDel(PlayerAction action, params string[] param)
	{
		if (action == PlayerAction.OnPlasmaEaterAttract) {
			anim.Play ("Special", -1, 0f);
		}
	}

	public override void TakeHit (HitData hitData)
	{
		// Splash hits still reach base.TakeHit with zero value rather than being dropped.
		if (hitData.actionIntent == ActionIntent.SPLASHDAMAGE) {
			hitData.hitValue = 0;
		}

		base.TakeHit (hitData);
	}
}
