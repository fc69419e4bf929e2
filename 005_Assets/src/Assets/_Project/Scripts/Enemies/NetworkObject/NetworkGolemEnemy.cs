/*
 * Network boss that plays its two attack animations at 0.75 speed, choosing attack1 or attack2
 * from the current special.
 */
using UnityEngine;
using Obravel.Extentions;

public class NetworkGolemEnemy : NetworkBaseAttackBoss
{
	protected override void OnPhotonInstantiate(PhotonMessageInfo info) {
		base.OnPhotonInstantiate(info);
		animationRunner.animation["attack1"].speed = 0.75f;
		animationRunner.animation["attack2"].speed = 0.75f;
	}

	protected override void StartSpecial() {
		base.StartSpecial();
		if (IsCurrentSpecial(SpecialID.Attack1)) {
			PlayAnimation("attack1");
		} else if (IsCurrentSpecial(SpecialID.Attack2)) {
			PlayAnimation("attack2");
		}
	}
}
