/*
 * Runs the Archmage boss fight as static helpers that take the enemy component and its boss
 * interface, so local and networked bosses share one set of logic. Init rewires the enemy state
 * machine: Idle and Run lose their move and attack transitions, and a local boss gets an
 * Idle-to-Special transition whose condition calls ChooseSpecial and stores the pick. Each special
 * then goes through StartSpecial, animation events routed to OnAnimationEvent, and StopSpecial.
 * StopSpecial stamps the cooldown clocks that ChooseSpecial reads. Healing teleports the boss,
 * spawns priests and counts them in AlivePriests, and enemy-death notifications count them down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obravel.Common;
using Obravel.Extentions;
using System;

public static class ArchmageBossHelper
{
	public static void Init(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		// The observer receives every enemy death, and OnEnemyDeath keeps only priests, so the
		// heal can end before its animation does.
		DelegateNotificationCenter.DefaultCenter.AddObserver(delegate(NotificationCenter.Notification x)
		{
			ArchmageBossHelper.OnEnemyDeath(baseEnemy, boss, x);
		}, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
		FiniteStateMachineList.State stateByName = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
		FiniteStateMachineList.State stateByName2 = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run);
		FiniteStateMachineList.State stateByName3 = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special);
		// With these transitions gone the boss never walks or makes a plain attack; every action
		// it takes goes through the Special state.
		stateByName.RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun).RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack);
		stateByName2.RemoveTransition(FiniteStateMachineList.TransitionID.runToIdle).RemoveTransition(FiniteStateMachineList.TransitionID.runToAttack);
		FiniteStateMachineList.State stateByName4 = baseEnemy.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death);
		FiniteStateMachineList.StateAction[] actions = new FiniteStateMachineList.StateAction[]
		{
			new FiniteStateMachineList.DelegateAction(delegate
			{
				// On entering Death the boss stops all its coroutines, including pending
				// KillMinion and healing ones. It then starts the decay effect if one is set and
				// destroys any bullet still held at the spawn point.
				baseEnemy.StopAllCoroutines();
				if (baseEnemy._decayEffect)
				{
					baseEnemy.StartCoroutine("DecayEffect", BaseEnemy.TIME_DELAY_AFTER_DEATH);
				}
				if (baseEnemy._bulletObject != null)
				{
					UnityEngine.Object.Destroy(baseEnemy._bulletObject);
				}
			})
		};
		stateByName4.AddEntryActions(actions);
		// Only a non-networked boss gets the special-choosing transition here.
		if (!boss.IsNetwork)
		{
			FiniteStateMachineList.Transition t = FiniteStateMachineList.Transition.ToState(stateByName3, FiniteStateMachineList.TransitionID.idleToSpecial).WithCondition(new FiniteStateMachineList.DelegateCondition(delegate
			{
				Special special = ArchmageBossHelper.ChooseSpecial(baseEnemy, boss);
				if (special != null)
				{
					// The pick is stored before returning true so that the Special state knows
					// which special to run.
					baseEnemy.stateMachine[FiniteStateMachineList.StateDataID.Special] = special;
					return true;
				}
				return false;
			}));
			// The transition goes ahead of the remaining Idle transitions, so the special check is
			// evaluated first.
			stateByName.AddTransitionsBefore(new FiniteStateMachineList.Transition[]
			{
				t
			});
		}
		// Every cooldown clock starts at Init, so heal, target shot and teleport each wait one
		// full cooldown after spawn.
		boss.LastHealTime = Time.time;
		boss.LastTargetShootTime = Time.time;
		boss.LastTeleportTime = Time.time;
		// The children of this object become teleport points, skipping any child that has the
		// parent's own name; the parent's position is where the boss heals.
		boss.HealingTransform = GameObject.Find("ArchmagePosition").transform;
		foreach (Transform teleportPosition in boss.HealingTransform.transform)
		{
			if (!teleportPosition.name.Equals("ArchmagePosition"))
			{
				boss.TeleportPositions.Add(teleportPosition);
			}
		}
		// The children of MinionPositions are the spawn spots for priests during healing.
		Transform minionPositions = GameObject.Find("MinionPositions").transform;
		foreach (Transform minionPosition in minionPositions)
		{
			if (!minionPosition.name.Equals("MinionPositions"))
			{
				boss.MinionPosition.Add(minionPosition);
			}
		}
	}

	public static void Start(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		baseEnemy.animationRunner.animation["attackRanged1"].speed = 1f;
		// At 0.35 speed the soul-channel animation runs long, and its AttackFinished event ends
		// the heal.
		baseEnemy.animationRunner.animation["attackSouls"].speed = 0.35f;
		baseEnemy.animationRunner.animation["attackMelee"].speed = 0.8f;
	}

	public static void StartSpecial(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		// Healing unmutes its audio unless effects are muted, halts movement, then teleports to
		// the healing point and channels there.
		if (baseEnemy.IsCurrentSpecial(SpecialID.HealingSpecial))
		{
			boss.HealingAudioSource.mute = EffectsManager.muteSound;
			baseEnemy.StopUnitAction().Perform();
			baseEnemy.PlayAnimation("idle");
			baseEnemy.StartCoroutine(ArchmageBossHelper.HealingSpecialAction(baseEnemy, boss, boss.HealingTransform.position));
		}
		else if (baseEnemy.IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attackRanged2");
		}
		else if (baseEnemy.IsCurrentSpecial(SpecialID.TeleportSpecial))
		{
			baseEnemy.StopUnitAction().Perform();
			// A coroutine started by name resolves to a method on the enemy component, not on this
			// helper.
			baseEnemy.StartCoroutine("TeleportSpecialAction");
		}
		else if (baseEnemy.IsCurrentSpecial(SpecialID.MeleeSpecial))
		{
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attackMelee");
		}
		else if (baseEnemy.IsCurrentSpecial(SpecialID.ShootSpecial))
		{
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attackRanged1");
		}
	}

	public static void PerformSpecial(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		// Only the target shot keeps turning toward its chosen hero while it is performed.
		if (baseEnemy.IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			baseEnemy.RotateToTargetAction().Perform();
		}
	}

	public static void StopSpecial(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		if (baseEnemy.IsCurrentSpecial(SpecialID.HealingSpecial))
		{
			// Ending the heal mutes the audio and resets AlivePriests to 0. It also sets type back
			// to Enemy, undoing the None set while channeling, and stops the effect's emission.
			boss.HealingAudioSource.mute = true;
			boss.LastHealTime = Time.time;
			boss.AlivePriests = 0;
			baseEnemy.type = UnitType.Enemy;
			boss.HealingEffect.enableEmission = false;
		}
		else if (baseEnemy.IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			boss.LastTargetShootTime = Time.time;
		}
		else if (baseEnemy.IsCurrentSpecial(SpecialID.TeleportSpecial))
		{
			boss.LastTeleportTime = Time.time;
		}
	}

	public static bool OnAnimationEvent(BaseEnemy baseEnemy, IArchmageBoss boss, string eventName)
	{
		// Returns true whenever healing, target shot, melee or shoot is current, even for events
		// it ignores; false means none of these is active, which includes teleport.
		if (baseEnemy.IsCurrentSpecial(SpecialID.HealingSpecial))
		{
			if (eventName == "AttackFinished")
			{
				baseEnemy.StopSpecial();
			}
			return true;
		}
		if (baseEnemy.IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			string text = eventName;
			if (text != null)
			{
				if (text == "CreateBullet")
				{
					// The charging bullet is parented to the spawn point at zero offset, so it
					// follows the boss until Shoot.
					baseEnemy._bulletObject = (boss.InstantiateCreateBullet() as GameObject);
					if (baseEnemy._bulletObject != null)
					{
						baseEnemy._bulletObject.transform.parent = baseEnemy.arrowSpawnPosition.transform;
						baseEnemy._bulletObject.transform.localPosition = Vector3.zero;
					}
					return true;
				}
				if (text == "Shoot")
				{
					// Fires at every hero the boss accepts. The first shot uses the charged
					// bullet, and each later one gets a new bullet because the reference is
					// cleared after every shot. Example: three accepted heroes get the charged
					// bullet plus two new ones.
					foreach (BaseUnit baseUnit in UnitCollection.GetUnitByType(UnitType.Hero))
					{
						if (baseEnemy.AcceptsUnit(baseUnit))
						{
							if (baseEnemy._bulletObject == null)
							{
								baseEnemy._bulletObject = (boss.InstantiateCreateBullet() as GameObject);
								baseEnemy._bulletObject.transform.parent = baseEnemy.arrowSpawnPosition.transform;
								baseEnemy._bulletObject.transform.localPosition = Vector3.zero;
							}
							ArchmageTargetBullet targetBullet = baseEnemy._bulletObject.GetComponent<ArchmageTargetBullet>();
							targetBullet.Shoot(baseEnemy, false, baseUnit, new Bullet.OnArrowHit(baseEnemy.OnArrowHit));
							baseEnemy._bulletObject = null;
						}
					}
					return true;
				}
				if (text == "AttackFinished")
				{
					baseEnemy.StopSpecial();
					return true;
				}
			}
			return true;
		}
		if (baseEnemy.IsCurrentSpecial(SpecialID.MeleeSpecial))
		{
			string text = eventName;
			if (text != null)
			{
				if (text == "StartEffect")
				{
					GameObject startEffect = boss.InstantiateStartEffect() as GameObject;
					if (startEffect != null)
					{
						startEffect.transform.parent = baseEnemy.arrowSpawnPosition.transform;
						// The effect sits at a fixed local offset and is destroyed after 0.8
						// seconds.
						startEffect.transform.localPosition = new Vector3(-5f, 35f, 0f);
						startEffect.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
						UnityEngine.Object.Destroy(startEffect, 0.8f);
					}
					return true;
				}
				if (text == "ApplyDamage")
				{
					baseEnemy.AttackEnemies(baseEnemy.CurrentSpecial);
					return true;
				}
				if (text == "AttackFinished")
				{
					baseEnemy.StopSpecial();
					return true;
				}
			}
			return true;
		}
		if (baseEnemy.IsCurrentSpecial(SpecialID.ShootSpecial))
		{
			switch (eventName)
			{
			case "CreateArrow":
				baseEnemy._bulletObject = (boss.InstantiateCreateArrow() as GameObject);
				if (baseEnemy._bulletObject != null)
				{
					baseEnemy._bulletObject.transform.parent = boss.ArrowAttachPoint;
					baseEnemy._bulletObject.transform.localPosition = Vector3.zero;
				}
				break;
			case "ShootArrow":
			{
				// Uses the arrow stored by the preceding CreateArrow event, then clears the
				// reference.
				Bullet bullet = baseEnemy._bulletObject.GetComponent<Bullet>();
				bullet.Shoot(baseEnemy, false, baseEnemy.TargetEnemy, new Bullet.OnArrowHit(baseEnemy.OnArrowHit));
				baseEnemy._bulletObject = null;
				break;
			}
			case "AttackFinished":
				baseEnemy.StopSpecial();
				break;
			}
			return true;
		}
		return false;
	}

	public static void OnArrowHit(BaseEnemy baseEnemy, IArchmageBoss boss, BaseUnit target, Bullet bullet)
	{
		float knockbackPower = 2f;
		float damageMultiplier = 1f;
		// Target bullets are tested first; any other bullet type keeps the defaults of 2 knockback
		// and 1 damage multiplier.
		if (bullet is ArchmageTargetBullet)
		{
			Special specialById = baseEnemy.GetSpecialById(SpecialID.TargetShootSpecial);
			knockbackPower = specialById[SpecialParameterType.knockback];
			damageMultiplier = specialById[SpecialParameterType.damageMultiplier];
		}
		else if (bullet is ArchmageBullet)
		{
			Special specialById2 = baseEnemy.GetSpecialById(SpecialID.ShootSpecial);
			knockbackPower = specialById2[SpecialParameterType.knockback];
			damageMultiplier = specialById2[SpecialParameterType.damageMultiplier];
		}
		baseEnemy.ApplyDamageOnUnit(target, knockbackPower, damageMultiplier);
	}

	public static FiniteStateMachineList.StateAction DeleteArrowAction(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		return new FiniteStateMachineList.DelegateAction(delegate
		{
		});
	}

	/// <summary>
	/// Returning null makes the Idle-to-Special condition fail. The order is: nothing while priests
	/// live, then heal when its cooldown has passed, then target shot on the authority, then
	/// teleport if enemies are in range. Otherwise it picks melee on the nearest hero or ranged on
	/// a random hero. Example: with a heal cooldown of 30, LastHealTime 10 and time 45, 35 &gt; 30,
	/// so heal is chosen.
	/// </summary>
	public static Special ChooseSpecial(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		if (boss.AlivePriests > 0)
		{
			return null;
		}
		Special specialById = baseEnemy.GetSpecialById(SpecialID.HealingSpecial);
		if (Time.time - boss.LastHealTime > specialById.cooldown)
		{
			return specialById;
		}
		specialById = baseEnemy.GetSpecialById(SpecialID.TargetShootSpecial);
		if (Time.time - boss.LastTargetShootTime > specialById.cooldown && ArchmageBossHelper.IsNotNetworkOrIsMasterClient(boss))
		{
			// A local boss targets the single Hero.Unit; a networked master picks a random hero
			// and skips the target shot when there are none.
			if (!boss.IsNetwork)
			{
				baseEnemy.ChangeTargetOn(Hero.Unit);
				return specialById;
			}
			if (UnitCollection.GetUnitByType(UnitType.Hero).Count > 0)
			{
				baseEnemy.ChangeTargetOn(UnitCollection.GetUnitByType(UnitType.Hero).RandomElement<BaseUnit>());
				return specialById;
			}
		}
		List<BaseUnit> list = UnitCollection.FindEnemiesInRange(baseEnemy, (float)baseEnemy.attackRange);
		if (list.Count > 0)
		{
			specialById = baseEnemy.GetSpecialById(SpecialID.TeleportSpecial);
			if (Time.time - boss.LastTeleportTime > specialById.cooldown)
			{
				return specialById;
			}
			// Rolls below 0.7 choose melee on the nearest hero, and the rest choose a ranged shot
			// at a random hero.
			if (CustomRandom.RandomRange() < 0.7f)
			{
				baseEnemy.ChangeTargetOn(UnitCollection.GetShortDistanceToUnit(baseEnemy.transform.position, UnitType.Hero));
				return baseEnemy.GetSpecialById(SpecialID.MeleeSpecial);
			}
			baseEnemy.ChangeTargetOn(UnitCollection.GetUnitByType(UnitType.Hero).RandomElement<BaseUnit>());
			return baseEnemy.GetSpecialById(SpecialID.ShootSpecial);
		}
		else
		{
			List<BaseUnit> unitByType = UnitCollection.GetUnitByType(UnitType.Hero);
			if (unitByType != null && unitByType.Count > 0)
			{
				baseEnemy.ChangeTargetOn(unitByType.RandomElement<BaseUnit>());
			}
			return baseEnemy.GetSpecialById(SpecialID.ShootSpecial);
		}
	}

	public static IEnumerator TeleportSpecialActions(BaseEnemy baseEnemy, IArchmageBoss boss)
	{
		// Waits for the full teleport to the point farthest from the nearest hero, then ends the
		// special, which stamps LastTeleportTime.
		yield return baseEnemy.StartCoroutine(ArchmageBossHelper.MakeTeleport(baseEnemy, boss, true, default(Vector3)));
		baseEnemy.StopSpecial();
		yield break;
	}

	private static IEnumerator HealingSpecialAction(BaseEnemy baseEnemy, IArchmageBoss boss, Vector3 destinationPosition)
	{
		yield return baseEnemy.StartCoroutine(ArchmageBossHelper.MakeTeleport(baseEnemy, boss, false, destinationPosition));
		// The boss is typed None while channeling; StopSpecial sets it back to Enemy.
		baseEnemy.type = UnitType.None;
		baseEnemy.PlayAnimation("attackSouls");
		// The effect is created once and afterwards reused by toggling emission, which StopSpecial
		// turns off.
		if (boss.HealingEffect == null)
		{
			boss.HealingEffect = (boss.InstantiateHealingEffect() as ParticleSystem);
		}
		else
		{
			boss.HealingEffect.enableEmission = true;
		}
		// Only a local boss or the master client spawns priests.
		if (ArchmageBossHelper.IsNotNetworkOrIsMasterClient(boss))
		{
			foreach (Transform tran2 in boss.MinionPosition)
			{
				GameObject minion = boss.InstantiateMinionObject(tran2.position, tran2.rotation) as GameObject;
				if (!(minion == null))
				{
					Transform tran = minion.transform;
					tran.parent = tran2;
					IAcultistPriestEnemy priest;
					BaseEnemy priestEnemy;
					if (boss.IsNetwork)
					{
						AcultistPriestNetworkEnemy networkPriest = minion.GetComponent<AcultistPriestNetworkEnemy>();
						priest = networkPriest;
						priestEnemy = networkPriest;
					}
					else
					{
						priest = minion.GetComponent<AcultistPriestEnemy>();
						priestEnemy = (priest as AcultistPriestEnemy);
					}
					priest.HealTarget = baseEnemy;
					// Each live priest blocks ChooseSpecial through AlivePriests, and KillMinion
					// makes it suicide after the special's duration.
					boss.AlivePriests++;
					baseEnemy.StartCoroutine(ArchmageBossHelper.KillMinion(baseEnemy, boss, priestEnemy, baseEnemy.CurrentSpecial[SpecialParameterType.duration]));
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Waits for the full teleportOut animation, moves the boss, then waits for teleportIn. With
	/// findFarrest the target is the teleport point farthest from the nearest hero, starting from
	/// point 0. Example: points at distances 4, 9 and 6 yield the one at 9. With no hero a random
	/// point is used; otherwise the passed position is kept.
	/// </summary>
	private static IEnumerator MakeTeleport(BaseEnemy baseEnemy, IArchmageBoss boss, bool findFarrest, Vector3 destinationPosition = default(Vector3))
	{
		baseEnemy.PlayAnimation("teleportOut");
		yield return new WaitForSeconds(baseEnemy.animationRunner.AnimationDuration("teleportOut"));
		if (findFarrest)
		{
			float maxDistance = 0f;
			destinationPosition = boss.TeleportPositions[0].position;
			BaseUnit closestUnit = UnitCollection.GetShortDistanceToUnit(baseEnemy.transform.position, UnitType.Hero);
			if (closestUnit != null)
			{
				Vector3 closeUnitPos = closestUnit.transform.position;
				foreach (Transform tran in boss.TeleportPositions)
				{
					float dist = Vector3.Distance(closeUnitPos, tran.position);
					if (maxDistance < dist)
					{
						maxDistance = dist;
						destinationPosition = tran.position;
					}
				}
			}
			else
			{
				destinationPosition = boss.TeleportPositions[UnityEngine.Random.Range(0, boss.TeleportPositions.Count)].position;
			}
		}
		baseEnemy.transform.position = destinationPosition;
		baseEnemy.PlayAnimation("teleportIn");
		yield return new WaitForSeconds(baseEnemy.animationRunner.AnimationDuration("teleportIn"));
		yield break;
	}

	private static void OnEnemyDeath(BaseEnemy baseEnemy, IArchmageBoss boss, NotificationCenter.Notification notification)
	{
		if (ArchmageBossHelper.IsNotNetworkOrIsMasterClient(boss))
		{
			BaseUnit baseUnit = (BaseUnit)notification.sender;
			// Only senders that are AcultistPriestEnemy are counted. When the last one dies during
			// healing, the heal stops early.
			if (baseUnit is AcultistPriestEnemy)
			{
				boss.AlivePriests--;
				if (boss.AlivePriests == 0 && baseEnemy.IsCurrentSpecial(SpecialID.HealingSpecial))
				{
					baseEnemy.StopSpecial();
				}
			}
		}
	}

	private static IEnumerator KillMinion(BaseEnemy baseEnemy, IArchmageBoss boss, BaseEnemy priestEnemy, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Priests that are already dead or destroyed are left alone.
		if (priestEnemy != null && !priestEnemy.IsDead)
		{
			priestEnemy.Suicide();
		}
		yield break;
	}

	private static bool IsNotNetworkOrIsMasterClient(IArchmageBoss boss)
	{
		// True for a local boss or on the Photon master client, so decisions that change the fight
		// are made on that machine only.
		return !boss.IsNetwork || PhotonNetwork.isMasterClient;
	}
}
