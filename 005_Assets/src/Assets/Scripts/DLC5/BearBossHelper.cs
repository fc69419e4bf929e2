/*
 * Runs a boss enemy's attack cycle through its state machine. Init replaces the Idle state's
 * transitions to Attack and Run with versions that also need an offline boss or the master client,
 * and more than AttackDelay seconds since lastAttackTime. StartAttack and ChooseSpecial pick
 * attack 1 or 2 by HP band and stamp lastAttackTime. Animation events then apply that attack's
 * damage and stop the special.
 */
using UnityEngine;
using Obravel.Common;
using Obravel.Extentions;
using Obravel.Logger;
using List = System.Collections.Generic.List<BaseUnit>;

public static class BearBossHelper
{
	public static void Init(BaseEnemy baseEnemy, IBearBoss boss)
	{
		// Offline bosses start with a 3-second gate and networked ones with none. Only offline
		// bosses have it updated later, by ChooseAttack.
		boss.AttackDelay = ((!boss.IsNetwork) ? 3 : 0);
		FiniteStateMachineList.State stateByName = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Attack);
		FiniteStateMachineList.State stateByName2 = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
		FiniteStateMachineList.State stateByName3 = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run);
		if (!boss.IsNetwork)
		{
			// Offline, the Attack state is interrupted by OnAttackFinished or OnDeath, and its own
			// actions are cleared.
			stateByName.AddInterruptEvents(new FiniteStateMachineList.EventID[]
			{
				FiniteStateMachineList.EventID.OnAttackFinished,
				FiniteStateMachineList.EventID.OnDeath
			});
			stateByName.ResetCurrentActions(new FiniteStateMachineList.StateAction[0]);
		}
		FiniteStateMachineList.Transition t = FiniteStateMachineList.Transition.ToState(stateByName, FiniteStateMachineList.TransitionID.idleToAttack).WithCondition(baseEnemy.InAttackRangeCondition(FiniteStateMachineList.StateDataID.None)).And(new FiniteStateMachineList.DelegateCondition(delegate
		{
			return BearBossHelper.CanIdleToAttack(baseEnemy, boss);
		}));
		FiniteStateMachineList.Transition t2 = FiniteStateMachineList.Transition.ToState(stateByName3, FiniteStateMachineList.TransitionID.idleToRun).WithCondition(baseEnemy.CheckDistance()).And(new FiniteStateMachineList.DelegateCondition(delegate
		{
			return BearBossHelper.CanIdleToRun(baseEnemy, boss);
		}));
		// The existing transition with the same ID is removed first, so the gated version replaces
		// it rather than sitting beside it.
		stateByName2.RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack).AddTransitionsAfter(new FiniteStateMachineList.Transition[]
		{
			t
		});
		stateByName2.RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun).AddTransitionsAfter(new FiniteStateMachineList.Transition[]
		{
			t2
		});
	}

	public static void Start(BaseEnemy baseEnemy, IBearBoss boss)
	{
		baseEnemy.animationRunner.animation["attack1"].speed = 1f;
	}

	public static void StartAttack(BaseEnemy baseEnemy, IBearBoss boss)
	{
		baseEnemy.RotateToTargetAction().Perform();
		baseEnemy.attack = BearBossHelper.ChooseAttack(baseEnemy, boss);
		BearBossHelper.PerformAttack(baseEnemy, boss);
		baseEnemy.lastAttackTime = Time.time;
	}

	public static Special ChooseSpecial(BaseEnemy baseEnemy, IBearBoss bearBoss, ref int param)
	{
		// Retargets to a random enemy in attack range. With none in range it returns null and
		// leaves target, attack and lastAttackTime unchanged.
		List list = UnitCollection.FindEnemiesInRange(baseEnemy, (float)baseEnemy.attackRange);
		if (list.Count > 0)
		{
			baseEnemy.ChangeTargetOn(list.RandomElement<BaseUnit>());
			baseEnemy.RotateToTargetAction().Perform();
			int attack = BearBossHelper.ChooseAttack(baseEnemy, bearBoss);
			baseEnemy.lastAttackTime = Time.time;
			Log.w("ChooseSpecial", new object[0]);
			// Attack 1 maps to Attack1 and any other value to Attack2.
			return baseEnemy.GetSpecialById((attack != 1) ? SpecialID.Attack2 : SpecialID.Attack1);
		}
		return null;
	}

	private static int ChooseAttack(BaseEnemy baseEnemy, IBearBoss boss)
	{
		float hpPercent = baseEnemy.HpPercent;
		float firstAttackChance;
		float attackDelay = 0f;
		float knockBackPower = 0f;
		// At 60% HP the second band applies: knockback 5, a 0.8 chance of attack 1 and a 3-second
		// delay. Exactly 0.75 falls into that band too, since the checks are strict.
		if (hpPercent > 0.75f)
		{
			knockBackPower = 1f;
			firstAttackChance = 0.9f;
			attackDelay = 0f;
		}
		else if (hpPercent > 0.5f)
		{
			knockBackPower = 5f;
			firstAttackChance = 0.8f;
			attackDelay = 3f;
		}
		else if (hpPercent > 0.25f)
		{
			knockBackPower = 10f;
			firstAttackChance = 0.6f;
			attackDelay = 2f;
		}
		else
		{
			knockBackPower = 30f;
			firstAttackChance = 0.5f;
			attackDelay = 1f;
		}
		// A networked boss changes only its knockback, and an offline one only its delay.
		if (boss.IsNetwork)
		{
			baseEnemy.knockBackPower = knockBackPower;
		}
		else
		{
			boss.AttackDelay = attackDelay;
		}
		// Returns 1 when the random roll is below the band's chance, else 2.
		return (!(CustomRandom.RandomRange() < firstAttackChance)) ? 2 : 1;
	}

	public static bool OnAnimationEvent(BaseEnemy baseEnemy, IBearBoss boss, string eventName)
	{
		string text = eventName;
		// Null or unlisted event names return false, leaving them to the caller.
		if (text != null)
		{
			switch (text)
			{
			case "ApplyDamage":
			{
				// Uses the attack number last stored by StartAttack.
				Special specialById = baseEnemy.GetSpecialById((baseEnemy.attack != 1) ? SpecialID.Attack2 : SpecialID.Attack1);
				baseEnemy.AttackEnemies(specialById);
				return true;
			}
			case "AttackFinished":
				baseEnemy.StopSpecial();
				return true;
			}
			return false;
		}
		return false;
	}

	private static bool CanIdleToRun(BaseEnemy baseEnemy, IBearBoss boss)
	{
		// Same gate as CanIdleToAttack. With AttackDelay 2 and a last attack at t=10, Idle can
		// leave only after t=12.
		return BearBossHelper.IsNotNetworkOrIsMasterClient(boss) && Time.time - baseEnemy.lastAttackTime > boss.AttackDelay;
	}

	private static bool CanIdleToAttack(BaseEnemy baseEnemy, IBearBoss boss)
	{
		return BearBossHelper.IsNotNetworkOrIsMasterClient(boss) && Time.time - baseEnemy.lastAttackTime > boss.AttackDelay;
	}

	private static void PerformAttack(BaseEnemy baseEnemy, IBearBoss boss)
	{
		// Attack 2 plays attackAnimationName followed by "2".
		baseEnemy.PlayAnimation(baseEnemy.animationRunner.attackAnimationName + baseEnemy.attack);
	}

	private static bool IsNotNetworkOrIsMasterClient(IBearBoss bearBoss)
	{
		// Offline bosses always pass, and networked ones pass only on the master client.
		return !bearBoss.IsNetwork || PhotonNetwork.isMasterClient;
	}
}
