/*
 * Gives a rhino enemy melee specials plus a charge that it uses when its target has stayed out of
 * attack range for too long. Update records the last time the target was within attack range.
 * ChooseSpecial compares that time with a charge delay and otherwise makes a weighted melee pick.
 * When not networked, Init replaces the default attack transitions from idle and run with one that
 * runs the chooser and saves its result. StartSpecial plays the matching clip, and an animation
 * event deals melee damage.
 */
using Obravel.Operations;
using System;
using UnityEngine;
using Obravel.Storage;
using Obravel.Common.Unity3d;
using Obravel.Extentions.Unity3d;
using Obravel.Extentions;
using Obravel.Common;


public static class RhinoEnemyHelper {

	public static void Init(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {

		// Starting the timer at the current time keeps the rhino from charging at once after it
		// spawns.
		rhinoEnemy.LastTimeHeroInAR = Time.time;
		rhinoEnemy.LastSpecialCooldown = 0;

		FiniteStateMachineList.State idleState = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
		FiniteStateMachineList.State runState = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run);
		FiniteStateMachineList.State specialState = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special);

		if (!rhinoEnemy.IsNetwork) {
			// The normal attack transitions are removed, so attacks only start through the special
			// transition added below.
			idleState.RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack);
			runState.RemoveTransition(FiniteStateMachineList.TransitionID.runToAttack);

			var ToRhinoSpecialTransition =
				FiniteStateMachineList.Transition
					.ToState(specialState, FiniteStateMachineList.TransitionID.toRhinoSpecial)
					.WithCondition(new FiniteStateMachineList.DelegateCondition(
					() => {
						if (IsNotNetworkOrIsMasterClient(rhinoEnemy)) {
							var par = -23; // to eliminate bug with transition conflict

							Special special = rhinoEnemy.ChooseSomeSpecial(
								                  ref par);
							if (special != null) {
								baseEnemy.stateMachine[FiniteStateMachineList.StateDataID.ParameterForSpecial] =
									par;
								baseEnemy.stateMachine[FiniteStateMachineList.StateDataID.Special] =
									special;
								// The chosen special and its parameter are stored before returning
								// true, so the special state can read them.
								return true;
							}
						}

						return false;
					})
					);
			// The same transition is placed ahead of the existing transitions in both idle and
			// run.
			idleState.AddTransitionsBefore(ToRhinoSpecialTransition);
			runState.AddTransitionsBefore(ToRhinoSpecialTransition);
		}
	}

	public static void Start(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {
		baseEnemy.animationRunner.animation["attack1"].speed = 1f;			
	}

	/// <summary>
	/// Only the local game or the network master tracks range. A networked rhino measures against
	/// its current target, and an offline one against the single hero. If neither exists, nothing
	/// is recorded.
	/// </summary>
	public static void Update(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {
		if (IsNotNetworkOrIsMasterClient(rhinoEnemy)) {
			Vector3 targetPos;
			if (rhinoEnemy.IsNetwork) {

				if (!baseEnemy.HasTarget()) {
					return;
				}
				targetPos = baseEnemy.TargetEnemy.transform.position;
			} else {
				Hero hero = Hero.instance;

				if (hero == null) {
					return;
				}

				targetPos = Hero.Position;
			}

			if (Vector3.Distance(baseEnemy.transform.position, targetPos) < baseEnemy.attackRange) {
				rhinoEnemy.LastTimeHeroInAR = Time.time;
			}
		}

	}

	public static Special ChooseSpecial(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy, ref int par) {

		// The rhino charges once the target has been out of range longer than TimeToStartCharge.
		// With a delay of 3, a last in-range time of 10 and a current time of 13.5, the gap is
		// 3.5, so it charges at the nearest hero.
		if (Time.time - rhinoEnemy.LastTimeHeroInAR > rhinoEnemy.TimeToStartCharge) {
			baseEnemy.ChangeTargetOn(
				UnitCollection.GetShortDistanceToUnit(
					baseEnemy.transform.position,
					UnitType.Hero));

			return baseEnemy.GetSpecialById(SpecialID.RunSpecial);
		}

		return ChooseMeleeSpecial(baseEnemy, rhinoEnemy);
	}

	/// <summary>
	/// Does a weighted pick over all specials in list order, using the same rule as the charge
	/// check: the first running total that is greater than or equal to the roll wins. With rates
	/// 0.4 and 0.6, a roll of exactly 0.4 picks the first. It returns null when no enemy is in
	/// range or the rates never reach the roll.
	/// </summary>
	public static Special ChooseMeleeSpecial(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {

		var units = UnitCollection.FindEnemiesInRange(baseEnemy, (float) baseEnemy.attackRange);

		if (units.Count == 0) {
			return null;
		}

		baseEnemy.ChangeTargetOn(
			units.RandomElement());
		
		double rnd = CustomRandom.RandomRange();

		baseEnemy.RotateToTargetAction().Perform();

		float currRate = 0;
		foreach (Special special in baseEnemy.specials) {
			currRate += special[SpecialParameterType.rate];
			if (rnd <= currRate) {
				
				return special;
			}
		}

		return null;
	}

	public static void StartSpecial(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {

		if (baseEnemy.IsCurrentSpecial(SpecialID.MeleeSpecial)) {
			
			baseEnemy.StopUnitAction().Perform();
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attack1");
			
		} else if(baseEnemy.IsCurrentSpecial(SpecialID.StrongSpecial)) {

			baseEnemy.StopUnitAction().Perform();
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attackStrong");

		} else if (baseEnemy.IsCurrentSpecial(SpecialID.RunSpecial)) {

			if (!rhinoEnemy.IsNetwork) {
				// Offline, the charge always targets the single hero, overriding the target picked
				// earlier.
				baseEnemy.ChangeTargetOn(Hero.Unit);
			}
			
			baseEnemy.StopUnitAction().Perform();
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attackRun");
		}
	}

	public static void StopSpecial(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {
		// Records when the last special ended.
		rhinoEnemy.LastSpecialCooldown = Time.time;
	}

	public static void StopRunSpecial(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy) {
		// Resetting the out-of-range timer after a charge means another charge needs a full new
		// delay.
		rhinoEnemy.LastTimeHeroInAR = Time.time;
	}

	public static void OnAnimationEvent(BaseEnemy baseEnemy, IRhinoEnemy rhinoEnemy, string eventName) {
		// Only the damage event of the melee and strong specials is handled. It hits every enemy
		// within attack range that is inside the attack sector, using the current special's
		// values.
		if (baseEnemy.IsCurrentSpecial(SpecialID.MeleeSpecial) || baseEnemy.IsCurrentSpecial(SpecialID.StrongSpecial)) {
			if (eventName.Equals("ApplyDamage")) {

				foreach (BaseUnit unit in UnitCollection.FindEnemiesInRange(baseEnemy, (float) baseEnemy.attackRange)) {

					if (!baseEnemy.InAttackSector(unit.transform.position, baseEnemy.attackAngle)) {
						continue;
					}
					baseEnemy.ApplyDamageOnUnit(unit, baseEnemy.CurrentSpecial[SpecialParameterType.knockback], baseEnemy.CurrentSpecial[SpecialParameterType.damageMultiplier]);
				}
				return;
			}
		}
	}
		
	private static bool IsNotNetworkOrIsMasterClient(IRhinoEnemy rhinoEnemy) {
		return !rhinoEnemy.IsNetwork || PhotonNetwork.isMasterClient;
	}
}
