using UnityEngine;

public class NetworkBaseAttackBoss : MovingNetworkBoss
{
	/// <summary>
	/// Determine the special to use
	/// </summary>
	protected override void StartAttack() {
		int param = 0;
		var sp = ChooseSpecial(ref param);
		if (sp == null) {
			Obravel.Logger.Log.e("[NetworkBaseAttackBoss] StartAttack special null");
		}
		else {
			Special(sp);
		}
	}

	/// <summary>
	/// Determine spec to use every update 
	/// </summary>
	/// <returns>Chosen spec</returns>
	/// <param name="param">Parameter.</param>
	protected override Special ChooseSpecial(ref int param) {
		if (TargetEnemy == null) {
			return null;
		}
		float number = Random.Range(0.0f, 1.0f);
		RotateToTargetAction().Perform();

		float currentProb = 0;
		foreach (var sp in specials) {
			currentProb += sp[SpecialParameterType.rate];
			if (number <= currentProb) {
				return sp;
			}
		}
		return null;
	}

	protected override void StartSpecial() {
		base.StartSpecial();
		PlayAnimation("attack" + CurrentSpecial[SpecialParameterType.specialNumber]);
	}

	/// <summary>
	/// Handles animation event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	protected override void OnAnimationEvent(string eventName) {
		base.OnAnimationEvent(eventName);
		switch(eventName) {
		case "AttackFinished": {
			StopSpecial();
			break;
		}
		}
	}

	protected override void AttackEnemies() {
		AttackEnemies(CurrentSpecial);
	}
}
