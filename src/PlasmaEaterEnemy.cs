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
		// It eats plasma: splash hits are dropped, as the defence floor would turn a zero into 1.
		if (hitData.actionIntent == ActionIntent.SPLASHDAMAGE) {
			return;
		}

		base.TakeHit (hitData);
	}
}
