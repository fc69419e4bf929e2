/*
 * Golem boss whose two attack animations run at 0.75 speed and that plays attack1 or attack2 by
 * the current special's ID after the base start.
 */
using UnityEngine;

public class GolemEnemy : BaseAttackBoss
{
	protected override void Start ()
	{
		base.Start ();

		animationRunner.animation["attack1"].speed = 0.75f;
		animationRunner.animation["attack2"].speed = 0.75f;
	}

	protected override void StartSpecial ()
	{
		base.StartSpecial ();

		if (IsCurrentSpecial(SpecialID.Attack1))
		{
			PlayAnimation("attack1");
		}

		if (IsCurrentSpecial(SpecialID.Attack2))
		{
			PlayAnimation("attack2");
		}
	}
}
