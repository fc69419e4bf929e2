/*
 * Network enemy with a ranged and a melee special: it shoots at the nearest hero when that hero is
 * between attackRange and shootRange, and hits it when closer than attackRange.
 */
using UnityEngine;
using Obravel.Extentions;

public class NetworkKillFlowerEnemy : MovingNetworkBoss
{
	public float shootRange = 10f;

	protected override void Start() {
		base.Start();
		// attack1 plays at half speed.
		animationRunner.animation["attack1"].speed = 0.5f;
	}

	protected override void StartSpecial() {
		base.StartSpecial();
		if (IsCurrentSpecial(SpecialID.ShootSpecial)) {
			PlayAnimation("attack1");
		} else if (IsCurrentSpecial(SpecialID.HitSpecial)) {
			PlayAnimation("attack2");
		}
	}

	protected override void PerformSpecial() {
		if (IsCurrentSpecial(SpecialID.ShootSpecial)) {
			// Only the shooting special turns toward the target while it runs.
			RotateToTargetAction().Perform();
		}
	}

	protected override Special ChooseSpecial(ref int param) {
		// With attackRange 3 and shootRange 10, a nearest hero at 6 gives ShootSpecial, one at 2
		// gives HitSpecial, and one at 12 or exactly 3 gives null. Both branches retarget the
		// nearest hero.
		if (HasTarget() && CheckCloseRange(shootRange)) {
			return GetSpecialById(SpecialID.ShootSpecial);
		} else {
			float tempDist;
			BaseUnit enemy = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out tempDist);
			ChangeTargetOn(enemy);
			if (HasTarget() && tempDist < attackRange) {
				return GetSpecialById(SpecialID.HitSpecial);
			}
		}
		return null;
	}

	bool CheckCloseRange(float range) {
		float tempDist;
		BaseUnit enemy = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out tempDist);
		if (enemy == null) { return false; } //no enemies

		ChangeTargetOn(enemy);
		// Both range bounds are exclusive.
		return (tempDist > attackRange && tempDist < range);
	}

	protected override void AttackEnemies() {
		AttackEnemies(CurrentSpecial);
	}

	protected override void OnAnimationEvent(string eventName) {
		//Shoot arrow animation event
		if (eventName == "CreateArrow") {
			// The arrow is spawned under the spawn point, rotated -90° about Y, and this event is
			// not passed to the base handler.
			_bulletObject = (GameObject)Instantiate(newBulletPrefab) as GameObject;
			_bulletObject.transform.parent = arrowSpawnPosition.transform;
			_bulletObject.transform.localPosition = Vector3.zero;
			_bulletObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
		} else {
			base.OnAnimationEvent(eventName);
			switch(eventName) {
			case "AttackFinished": {			
				StopSpecial();
				break;
			}
			}
		}
	}
}
