/*
 * Boss base that turns to its target, draws one special at random weighted by each special's rate,
 * plays the animation numbered by that special, and stops the special when the animation raises
 * AttackFinished.
 */
using UnityEngine;
using Common.Constants;
using FiniteStateMachineList;

public class BaseAttackBoss : BaseEnemy
{
	protected override void StartAttack()
	{
		float rand = Random.Range(0.0f, 1.0f);

		RotateToTargetAction().Perform();

		float summProbability = 0.0f;
		// Rates accumulate, so with rates 0.3 and 0.7 a draw of 0.5 skips the first (0.5 > 0.3)
		// and picks the second (0.5 <= 1.0); if the rates sum below the draw, no special starts
		// and an error is logged.
		foreach(Special special in specials)
		{
			summProbability += special[SpecialParameterType.rate];

			if(rand <= summProbability)
			{
				Special(special);
				return;
			}
		}

        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Special not started for: {0}.", name);
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();

		PlayAnimation("attack" + CurrentSpecial[SpecialParameterType.specialNumber]);
	}

	protected override void OnAnimationEvent (string eventName)
	{
		base.OnAnimationEvent (eventName);
		if(eventName == "AttackFinished")
		{
			StopSpecial();
		}
	}

	protected override void AttackEnemies ()
	{
		AttackEnemies (CurrentSpecial);
	}
}
