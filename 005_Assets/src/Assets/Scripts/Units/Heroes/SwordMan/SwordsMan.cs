/*
 * Controls a sword-wielding hero with three specials and custom attack animation events.
 * StartSpecial sets up a special, PerformSpecial drives it while it runs, and it ends through
 * StopSpecial, reached from StopInFlames or from animation events in OnAnimationEvent. In-flames
 * raises navMeshAgent speed by deltaSpeed and removes it in StopInFlames, with damage ticks from
 * InvokeRepeating between them. Shield attack spawns a bullet on "CreateArrow" and fires it on
 * "ShootArrow", so that event order is required; hits return through OnArrowHit.
 */
using Obravel.CommonUnity3d;

using UnityEngine;

using Common.Types;
using FiniteStateMachine;
using FiniteStateMachine.Actions;

public class SwordsMan : BaseUnitCharacter {
	public  ParticleSystem thirdStartEffect;
	public  GameObject thirdAbilityAura;
	public  GameObject groundCrackPrefab;
	public  float slowMotionRatio = 0.5f;
	public  GameObject burnEffectPrefab;
	public  GameObject thirdAbilityGroundEffectPrefab;

	/// <summary>
	/// Speed bonus added at the start of in-flames and subtracted in StopInFlames; it must not
	/// change in between, or the agent's speed will not go back to its earlier value.
	/// </summary>
	private float deltaSpeed = 4.0f;

	protected override void Awake() {
		base.Awake();
	
		// Cancels the pending delayed StopInFlames when the unit enters Death, so it does not run
		// on a dead unit.
		stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death).AddEntryActions(
			new FiniteStateMachineList.DelegateAction(() =>
			{
				CancelInvoke("StopInFlames");
			})
		);
	}

	// Use this for initialization
	protected override void Start() {
		base.Start();

		// Plays the special clips faster, at 1.5x and 2x, but only when an animation component
		// exists.
		if (animationRunner.animation != null) {
			animationRunner.animation["specialattack"].speed = 1.5f;
			animationRunner.animation["specialattack3"].speed = 2.0f;
		}
	}

	public override Common.Types.HeroType GetHeroType() {
		return Common.Types.HeroType.SwordsMan;
	}
		


	protected override void StartSpecial() {
		
		base.StartSpecial();

		if (IsCurrentSpecial(SpecialID.inflames)) {
			float duration = CurrentSpecial[SpecialParameterType.duration];
			// Example: defaultUnitSpeed 3.5 with accelerationRation 0.5 gives deltaSpeed 1.75,
			// added here and subtracted again in StopInFlames.
			deltaSpeed = defaultUnitSpeed * CurrentSpecial[SpecialParameterType.accelerationRation];
			navMeshAgent.speed += deltaSpeed;

			GameObject burn = Instantiate(burnEffectPrefab, transform.position, transform.rotation) as GameObject;
			// Parented to the hero so the flames follow it, and destroyed after the same duration
			// as the special.
			burn.transform.parent = transform;
			burn.GetComponentInChildren<ParticleSystem>().Play();

			GameObject.Destroy(burn, duration);

			// The first damage tick comes after 0.1 s, then one every applyDamageSec seconds until
			// StopInFlames cancels it.
			InvokeRepeating("InFlamesDamage", 0.1f, CurrentSpecial[SpecialParameterType.applyDamageSec]);

			Buff.AddBuff(this, new GodModeBuff(this, CurrentSpecial[SpecialParameterType.duration]));
			Invoke("StopInFlames", CurrentSpecial[SpecialParameterType.duration]);

			GetComponentInChildren<SoundEffects>().PlaySFX(SoundEffects.SoundEffectID.Special2SFX.ToString());

			// Sets the destination to the hero's current position, so movement only follows the
			// click position that PerformSpecial supplies.
			SetDestinationCorrected(transform.position);
		}
		else if (IsCurrentSpecial(SpecialID.shieldattack)) {
			// Lets PerformSpecial turn the hero toward the click until the "StopUpdateDirection"
			// animation event turns this off.
			allowChangeAbilityDirection = true;
			navMeshAgent.Stop();
			PlayAnimation("specialattack");
				
			Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("specialattack")));

			if (Hero.Is(this)) {
				// Slow motion and camera zoom apply only to the hero; the "ShootArrow" event
				// restores both.
				TimeScaleManager.SetScale(slowMotionRatio);
				Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
			}
		}
		else if (IsCurrentSpecial(SpecialID.increasearmor)) {
			PlayAnimation("specialattack3");
			Buff.AddBuff (this, new GodModeBuff (this, animationRunner.AnimationDuration ("specialattack3")));
		} else {
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}", gameObject.name);
		}
	}
		
	protected override void PerformSpecial() {
		base.PerformSpecial();

		if (IsCurrentSpecial(SpecialID.inflames)) {
			// Idle or run animation, depending on whether the hero has reached the click position.
			if(Arrived().Test()) {
				animationRunner.Play(animationRunner.idleAnimationName);
			}
			else {
				animationRunner.Play(animationRunner.runAnimationName);
			}

			MoveToAction(FiniteStateMachineList.StateDataID.ClickPosition).Perform();
		}
		else if (IsCurrentSpecial(SpecialID.shieldattack)) {
			if (stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] != null && allowChangeAbilityDirection) {
				if (Hero.Is(this)) {
					LookAtPosition(FiniteStateMachineList.StateDataID.ClickPosition);
				}
			}
		}
		else if (IsCurrentSpecial(SpecialID.increasearmor)) {
		} 
	}

	private void StopInFlames() {
		CancelInvoke("InFlamesDamage");
		navMeshAgent.speed -= deltaSpeed;
		StopSpecial();
	}

	private void InFlamesDamage() {
		// Guard in case the special has already changed before the repeating invoke is cancelled.
		if (IsCurrentSpecial(SpecialID.inflames)) {
			foreach (BaseUnit unit in UnitCollection.FindEnemiesInRange (this, attackRange)) {
				// Damage per tick is damagePerSecond * applyDamageSec, so the per-second rate
				// stays the same: 20 dps with 0.5 s ticks gives 10 per tick, twice a second.
				ApplyDamageOnUnit (unit, CurrentSpecial[SpecialParameterType.damagePerSecond] * CurrentSpecial[SpecialParameterType.applyDamageSec], CurrentSpecial[SpecialParameterType.knockback], 1.0f);
			}	
		}
	}

	//----------------------------------------------------------------------------------
	protected override void OnAnimationEvent(string eventName) {
		if (IsCurrentSpecial(SpecialID.shieldattack)) {
			if (eventName == "CreateArrow") {
				// Bullet sits at the spawn point, rotated 90 degrees on X, until "ShootArrow"
				// fires it; _bulletObject carries it between the two events.
				_bulletObject = (GameObject)Instantiate(newBulletPrefab);
				_bulletObject.transform.parent = arrowSpawnPosition.transform;
				_bulletObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				_bulletObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
			} else if (eventName == "ShootArrow") {
				
				TimeScaleManager.SetScale(1.0f);
				Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);

				// Clears the current target and the stored click before firing, so the aim comes
				// from the auto-aim range and TargetEnemy.
				ChangeTargetOn(null);
				stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = null;

				Bullet arrow = _bulletObject.GetComponent<Bullet>();
				arrow.Shoot(this as BaseUnit, rangeAutoAim, TargetEnemy, OnArrowHit);
				_bulletObject = null;
			}  else if (eventName == "StopUpdateDirection") {
				this.allowChangeAbilityDirection = false;
			} else if (eventName == "AttackFinished") {
				StopSpecial();
			}
		} else if (IsCurrentSpecial(SpecialID.increasearmor)) {
			if (eventName == "StartSpecial") {
				ParticleSystem startEffect = (ParticleSystem)Instantiate (thirdStartEffect, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
				Destroy (startEffect.gameObject, startEffect.startLifetime + startEffect.duration);
			} else if (eventName == "RangeAttack") {
				// Armor bonus is percentincrease times base defense, e.g. 0.3 * 50 = 15, held for
				// the special's duration.
				RangeAttack(CurrentSpecial[SpecialParameterType.range], 1.0f);
				StartThirdAbility (CurrentSpecial[SpecialParameterType.percentincrease] * BaseStats.def, CurrentSpecial[SpecialParameterType.duration]);
			} else if (eventName == "SpecialFinished") {
				StopSpecial();
			}
		} else {
			// For the second attack, "ApplyDamageWithoutKnockback" deals damage here and skips the
			// base handler; "ApplyDamage" adds the ground crack, then still reaches the base
			// handler below because attack is not 3.
			if (attack == 2 && InState(FiniteStateMachineList.StateId.Attack)) {
				if (eventName == "ApplyDamageWithoutKnockback") {
					AttackEnemies(0.1f, 1.0f);
					return;
				}
				else if (eventName == "ApplyDamage") {
					SecondAttackEffect();
				}

			}
			
			// The third attack hits only the current target; every other event goes to the base
			// class.
			if (eventName == "ApplyDamage" && attack == 3) {
				if (HasTarget()) {
					ApplyDamageOnUnit(TargetEnemy, knockBackPower, 1.5f);
				}
			}
			else
				base.OnAnimationEvent(eventName);
		}
			
	}

	public override void OnArrowHit(BaseUnit target, Bullet bullet) {
		// Only arrows of type SwordsManBullet deal damage, using the shield attack's damage and
		// knockback values.
		if (bullet as SwordsManBullet != null) {
			ApplyDamageOnUnit(target, GetSpecialById(SpecialID.shieldattack)[SpecialParameterType.damage], GetSpecialById(SpecialID.shieldattack)[SpecialParameterType.knockback], 1.0f);
		}
	}
		
	void SecondAttackEffect () {
		// Created at the origin and then moved to the hero's pose; it is parented to
		// DynamicObject, not to the hero, so the crack stays where it was made.
		GameObject groundCrack = Instantiate (groundCrackPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		groundCrack.transform.position = this.transform.position;
		groundCrack.transform.rotation = this.transform.rotation;
		groundCrack.transform.parent = DynamicObjectController.DynamicObject;
		
		GroundCrackEffect groundCrackEffect = groundCrack.GetComponent<GroundCrackEffect> ();
		groundCrackEffect.PlayEffect ();
	}

	public override bool ApplyDamage (float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor) {
		bool success = base.ApplyDamage (damage, knockDirection, knockPower, aggressor);

		// The damage scream plays only when the base class reports that the damage was applied.
		if (success) {
			soundEffects.PlaySFX(SoundEffects.SoundEffectID.ScreamDamageSFX.ToString());
		}

		return success;
	}
}
