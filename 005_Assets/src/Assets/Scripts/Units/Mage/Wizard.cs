/*
 * Controls the mage hero and its three specials. Ice shards fires frost arrows in slow motion.
 * Giant turns the mage into a melee giant for a set time. The third special runs an area attack
 * followed by a timed ability. Awake adds two morph states to the unit's state machine. Entering
 * the giant state saves the mage's stats and gear as hidden copies, then swaps in the giant
 * values. Leaving the mage state puts the saved values back. Animation events drive most of the
 * flow, through OnAnimationEvent: creating and firing arrows, pushing the morph events, and
 * finishing specials. isGiant decides whether AttackEnemies uses the melee giant attack or the
 * ranged mage attack.
 */
using Utility.Component.Visual;
using UnityEngine;

public class Wizard : BaseUnitCharacter
{
	private const SpecialID SPECIAL_ATTACK1_NAME = SpecialID.iceshards;
	private const SpecialID SPECIAL_ATTACK2_NAME = SpecialID.giant;
	private const SpecialID SPECIAL_ATTACK3_NAME = SpecialID.increasempreg;
	
	private const string SPECIAL_ANIMATION1 = "special1";
	private const string SPECIAL_ANIMATION2 = "special2";
	private const string SPECIAL_ANIMATION3 = "special3";
	private const string GIANT_ATTACK_ANIMATION_NAME = "giantattack";
	
	public GameObject snowGiant;
	public GameObject giantWeapon;
	public GameObject giantCrackEffect;
	public ParticleSystem thirdAbility;
	public ParticleSystem giantStartEffect;
	public ParticleSystem mageComeBackEffect;
	
	/// <summary>
	/// Hidden clones of the mage's armor, weapon and wings, made on entering the giant state and
	/// re-equipped when leaving the mage state.
	/// </summary>
	private GameObject defaultArmor;
	private GameObject defaultWeapon;
	private GameObject defaultWings;
	/// <summary>
	/// These initializers are overwritten with the live stats each time the giant state is entered.
	/// </summary>
	private float defaultAttackRange = 3;
	private int defaultAttackCount = 4;
	private float defaultAttackAngle = 40;
	private float defaultKnockbackPower = 4;
	private float defaultBounds;
	private float defaultMinJumpDistance;
	private string defaultAttackAnimation;
	
	public GameObject frostArrow;
	public float offsetArrowZ;
	public float slowMotionRatio = 0.5f;
	public Transform transformHead;
	
	/// <summary>
	/// Counts frost arrows created during one ice shards cast; it is reset when the cast starts and
	/// when it finishes.
	/// </summary>
	private int currentSpecialShot;
	
	private bool isGiant;
	
	protected override void Awake()
	{
		base.Awake();
		// Giant morph begins here. The current stats are saved first, because buffs may have
		// changed them and they must come back exactly. The gear is then cloned and hidden, and
		// the giant stats and gear are applied. Click handling during specials is switched off for
		// the giant form; the mage exit action switches it back on.
		FiniteStateMachineList.State giantState = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.MorphToGiant, FiniteStateMachineList.EventID.OnMorphFinished)
			.AddEntryActions(new FiniteStateMachineList.DelegateAction(() =>
			{
				// сохраняем оригинальные данные (они могут меняться в результате баффов)
				defaultAttackRange = attackRange;
				defaultAttackAngle = attackAngle;
				defaultAttackCount = attacksCount;
				defaultKnockbackPower = knockBackPower;
				defaultMinJumpDistance = minJumpDistance;
				defaultBounds = bounds;
				defaultAttackAnimation = animationRunner.attackAnimationName;

				if (Wings != null)
				{
					defaultWings = Instantiate(Wings) as GameObject;
					defaultWings.transform.parent = DynamicObjectController.DynamicObject;
					UnequipWings(true,true);
				}
				defaultArmor = Instantiate(Armor) as GameObject;
				defaultArmor.transform.parent = DynamicObjectController.DynamicObject;
				
				defaultWeapon = Instantiate(Weapon) as GameObject;
				defaultWeapon.transform.parent = DynamicObjectController.DynamicObject;
				
				defaultArmor.SetActive(false);
				defaultWeapon.SetActive(false);
				if (defaultWings != null)
				{
					defaultWings.SetActive(false);
				}
				Hero.disableClickInSpecial = false;
				
				// The root bone is taken from the saved mage armor clone.
				rootBone = defaultArmor.GetComponent<AnimationDelegate>().rootBone;
				
				// The head transform slides to local height 1 at speed 2; the exit action slides
				// it back to zero.
				iTween.MoveTo(transformHead.gameObject, iTween.Hash("position", new Vector3(0,1,0), "islocal", true, "speed", 2f, "easetype", iTween.EaseType.linear));
				
				// ДАННЫЕ ДЛЯ СПЕЦИАЛЬНОЙ ФОРМЫ
				attacksCount = 3;
				attackRange = 2.5f;
				attackAngle = 120;
				knockBackPower = 2;
				minJumpDistance = 0;
				navMeshAgent.speed = 6;
				bounds = 0.7f;
				animationRunner.attackAnimationName = GIANT_ATTACK_ANIMATION_NAME;
                
				GameObject initialWeapon = Instantiate(giantWeapon) as GameObject;
				ChangeWeapon(initialWeapon, 0);
				GameObject initialArmor = Instantiate(snowGiant) as GameObject;
				ChangeArmor(initialArmor, 0);
                
				PlayAnimation("reincarnation");
				isGiant = true;
			}));
		
		// The mage state plays the death animation as the giant collapses. Its exit actions
		// restore the saved stats, speed, gear and head position, leave the hidden state and
		// re-queue OnIdle. The exit runs when the state machine leaves this state, through the
		// transition on OnMorphFinished.
		FiniteStateMachineList.State mageState = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.MorphToMage, FiniteStateMachineList.EventID.OnMorphFinished)
			.AddEntryActions(new FiniteStateMachineList.DelegateAction(() =>
			{
				PlayAnimation("death");
			}))
			.AddExitActions(new FiniteStateMachineList.DelegateAction(() =>
			{
				attackRange = defaultAttackRange;
				attacksCount = defaultAttackCount;
				attackAngle = defaultAttackAngle;
				knockBackPower = defaultKnockbackPower;
				minJumpDistance = defaultMinJumpDistance;
				navMeshAgent.speed = defaultUnitSpeed;
				bounds = defaultBounds;
				animationRunner.attackAnimationName = defaultAttackAnimation;
				Hero.disableClickInSpecial = true;
				
				rootBone = defaultArmor.GetComponent<AnimationDelegate>().rootBone;
				
				iTween.MoveTo(transformHead.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "speed", 2f, "easetype", iTween.EaseType.linear));
                
				isInHiddenState = false;
                
				defaultArmor.SetActive(true);
				defaultWeapon.SetActive(true);
				ChangeArmor(defaultArmor, 0);
				ChangeWeapon(defaultWeapon, 0);
				if (defaultWings != null)
				{
					defaultWings.SetActive(true);
					ChangeWings(defaultWings, false);
				}
				
				// Pending OnIdle events are cleared before one new OnIdle is pushed.
				stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnIdle);
				stateMachine.PushEvent(FiniteStateMachineList.EventID.OnIdle);
				giantStartEffect.Stop(true);
				
				isGiant = false;
				
			}));
		
		FiniteStateMachineList.State defaultState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
		
		// ToGiant enters the giant state, and ToMage enters the mage state. OnMorphFinished
		// returns to Idle from either morph.
		FiniteStateMachineList.Transition giantTransition = FiniteStateMachineList.TransitionEvent.ToStateOnEvents(giantState, FiniteStateMachineList.TransitionID.toGaint,
		                                                                                                           FiniteStateMachineList.EventID.ToGiant);
		FiniteStateMachineList.Transition mageTransition = FiniteStateMachineList.TransitionEvent.ToStateOnEvents(mageState, FiniteStateMachineList.TransitionID.toMage,
		                                                                                                          FiniteStateMachineList.EventID.ToMage);
		FiniteStateMachineList.Transition idleTransition = FiniteStateMachineList.TransitionEvent.ToStateOnEvents(defaultState, FiniteStateMachineList.TransitionID.toMorphFinish,
		                                                                                                          FiniteStateMachineList.EventID.OnMorphFinished);
		
		stateMachine
			.AddStates(giantState, mageState)
				.AddEventTransitions(giantTransition, mageTransition, idleTransition);
	}
	
	public override Common.Types.HeroType GetHeroType()
	{
		return Common.Types.HeroType.Mage;
	}
	
	/// <summary>
	/// Removes the particles the giant start effect emitted by the end of its first frame, while
	/// the system keeps playing.
	/// </summary>
	private System.Collections.IEnumerator ClearAfterFrame()
	{
		yield return new WaitForEndOfFrame();
		giantStartEffect.Clear();
	}
	
	protected override void StartSpecial()
	{
		base.StartSpecial();

		// Ice shards: the unit stops and gets god mode for the length of special1. The arrows
		// themselves come from animation events.
		if(IsCurrentSpecial(SpecialID.iceshards))
		{
			navMeshAgent.Stop();
			PlayAnimation(SPECIAL_ANIMATION1);
			Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration(SPECIAL_ANIMATION1)));
			currentSpecialShot = 0;
		}
		else if(IsCurrentSpecial(SpecialID.giant))
		{
			navMeshAgent.Stop();
			isInHiddenState = true;
			float duration = CurrentSpecial[SpecialParameterType.duration];
			Buff.AddBuff(this, new GodModeBuff(this, duration + 3.5f));
			Invoke("MorphBack", duration);
			giantStartEffect.Play(true);
			StartCoroutine("ClearAfterFrame");
			PlayAnimation(SPECIAL_ANIMATION2);
		}
		else if(IsCurrentSpecial(SpecialID.increasempreg))
		{
			navMeshAgent.Stop();
			PlayAnimation(SPECIAL_ANIMATION3);
			Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration(SPECIAL_ANIMATION3)));
		}
		else
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}", gameObject.name);
		}
	}
	
	protected override void PerformSpecial()
	{
		base.PerformSpecial();

		// Between the CreateArrow and ShootArrow events, the controlled hero turns toward the
		// latest click position each time this runs.
		if (IsCurrentSpecial(SpecialID.iceshards))
		{
			if (allowChangeAbilityDirection && stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] != null && Hero.Is(this))
			{
				LookAtPosition(FiniteStateMachineList.StateDataID.ClickPosition);
			}
		}
	}
	
	public override void StopSpecial()
	{
		if (IsCurrentSpecial(SpecialID.iceshards))
		{
			// Slow motion is reset before the base stop, so an ice shards cast that ends early
			// does not leave time scaled down.
			SlowMotion(false);
		}
		base.StopSpecial();
		allowChangeAbilityDirection = false;
	}
	
	private void SlowMotion(bool enable)
	{
		// Only the hero under player control changes time scale and camera distance.
		if (Hero.Is(this))
		{
			if (enable)
			{
				TimeScaleManager.SetScale(slowMotionRatio);
				Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
			}
			else
			{
				TimeScaleManager.SetScale(1f);
				Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);
			}
		}
	}
	
	/// <summary>
	/// Refuses to jump when the nearest enemy is within visibleRange + 0.5, unless the hero is in
	/// its Special state. If there is no target, the nearest enemy becomes the target first. With
	/// visibleRange 8, an enemy at 8.3 blocks the jump, and one at 9 lets the base jump run.
	/// </summary>
	public override bool JumpToTarget(float distance, float jumpTime, float maxDistance = 0)
	{
		float closestDistance;
		if (!HasTarget())
		{
			ChangeTargetOn(UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Enemy, out closestDistance));
		}
		else
		{
			closestDistance = Vector3.Distance(transform.position, TargetEnemy.transform.position);
		}
		if (closestDistance < visibleRange + 0.5f && !Hero.InState(FiniteStateMachineList.StateId.Special))
		{
			return false;
		}
		return base.JumpToTarget(distance, jumpTime, maxDistance);
	}
	
	/// <summary>
	/// The spawned bullet is parented to the spawn point, offset by offsetArrowZ and turned -90°
	/// about Y. It is kept in _bulletObject until the ShootArrow event fires it.
	/// </summary>
	protected override void CreateArrow()
	{
		_bulletObject = Instantiate(newBulletPrefab) as GameObject;
		_bulletObject.transform.parent = arrowSpawnPosition.transform;
		_bulletObject.transform.localPosition = new Vector3(0, 0, offsetArrowZ);
		_bulletObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
	}

	private void CreateSpecialityBullet()
	{
		_bulletObject = Instantiate(frostArrow) as GameObject;
		_bulletObject.transform.parent = arrowSpawnPosition.transform;
		_bulletObject.transform.localPosition = new Vector3(0, 0, offsetArrowZ);
		_bulletObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
	}

	private void ShootArrow()
	{
		// ClickPosition is cleared too, so PerformSpecial stops turning the unit once the arrow
		// has left.
		ChangeTargetOn(null); // принудительно ставим, чтобы смотреть на ту точку,куда смотрел игрок при активации абилки.
		stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = null;
		WizardBulletSpeciality wizardBullet = _bulletObject.GetComponent<WizardBulletSpeciality>();
		wizardBullet.Shoot(this, rangeAutoAim, TargetEnemy, OnArrowHit);
		_bulletObject = null;
	}
	
	// ОТРАБОТКА ПО АНИМАЦИИ ДЕРГАЛА ЭТОТ МЕТОД
	protected override void OnAnimationEvent(string eventName)
	{
        if(IsCurrentSpecial(SpecialID.iceshards))
        {
			// Each CreateArrow event enters slow motion and opens the aiming window; the matching
			// ShootArrow event closes both.
			if (eventName == "CreateArrow")
			{
				CreateSpecialityBullet();
				SlowMotion(true);
				currentSpecialShot++;
				allowChangeAbilityDirection = true;
			}
			else if (eventName == "ShootArrow")
			{
				ShootArrow();
				SlowMotion(false);
				allowChangeAbilityDirection = false;
			}
			else if (eventName == "AttackFinished")
			{
				StopSpecial();
				currentSpecialShot = 0;
				allowChangeAbilityDirection = false;
			}
		}
        else if (IsCurrentSpecial(SpecialID.giant))
        {
			// StopSpecial runs before ToGiant is pushed, so the special ends before the morph
			// state is entered.
			if (eventName == "SpecialFinished")
			{
				StopSpecial();
                stateMachine.PushEvent(FiniteStateMachineList.EventID.ToGiant);
			}
		}
        else if (IsCurrentSpecial(SpecialID.increasempreg))
        {
			if (eventName == "StartSpecial")
			{
				thirdAbility.Play(true);
			}
			if (eventName == "RangeAttack")
			{
				RangeAttack(CurrentSpecial[SpecialParameterType.range]);
			}
			// The ability starts with the special's percentincrease and duration values, then the
			// special ends.
			if (eventName == "SpecialFinished")
			{
				StartThirdAbility(CurrentSpecial[SpecialParameterType.percentincrease], CurrentSpecial[SpecialParameterType.duration]);
				StopSpecial();
			}
		}
        else
        {
			if (eventName == "ShootArrow")
			{
                // No bullet is waiting to be fired, so the event is ignored and the base handler
                // is skipped as well.
                if(_bulletObject == null) return;

				var bullet = _bulletObject.GetComponent<WizardBullet>();
				// In the Take state the bullet is aimed at the destructible object stored in the
				// state data, not at an enemy.
				if (InState(FiniteStateMachineList.StateId.Take))
				{
					var destructableObj = (stateMachine[FiniteStateMachineList.StateDataID.DestructableObj] as GameObject).GetComponent<DestructableObject>();
					bullet.Shoot(this, destructableObj);
				}
				else
				{
					bullet.Shoot(this, rangeAutoAim, TargetEnemy, OnArrowHit);
					
					// attack3 adds a trail and a row of spikes to the bullet, and attack4 adds a
					// spike nova on top of those.
					if (attack == (int)AttackID.attack3 || attack == (int)AttackID.attack4)
					{
						bullet.ShowTail();
						bullet.ShowSpikesRow();
						
						if (attack == (int)AttackID.attack4)
						{
							bullet.ShowSpikeNova();
						}
					}
				}
				_bulletObject = null;
				// Returning here keeps ShootArrow from reaching the base handler. MorphFinished
				// and any other event still reach it.
				return;
			}
			else if (eventName == "MorphFinished")
			{
				stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnMorphFinished);
				stateMachine.PushEvent(FiniteStateMachineList.EventID.OnMorphFinished);
			}
			base.OnAnimationEvent(eventName);
		}
	}
	
	/// <summary>
	/// Giant melee: every enemy within attackRange that is inside the attack sector takes the giant
	/// special's damage. In giant form the range is 2.5 and the sector is 120°. attack3 also spawns
	/// a ground crack.
	/// </summary>
	private void GolemAttack()
	{
		Special special = GetSpecialById(SpecialID.giant);
		float damage = special[SpecialParameterType.damage];
		foreach (var u in UnitCollection.FindEnemiesInRange(this, attackRange))
		{
			if (InAttackSector(u.transform.position, attackAngle))
			{
				ApplyDamageOnUnit(u, damage, knockBackPower);
			}
		}
		if (attack == (int)AttackID.attack3)
		{
			AnimateCrack();
		}
	}
	
	private void AnimateCrack()
	{
		GameObject crack = (GameObject)Instantiate(giantCrackEffect);
		Vector3 pos = transform.position;
		// The crack is placed 1.5 units in front of the unit.
		crack.transform.position = pos + transform.forward * 1.5f;
		crack.transform.parent = DynamicObjectController.DynamicObject;
		GroundCrackEffect effect = crack.GetComponent<GroundCrackEffect>();
		effect.PlayEffect();
	}
	
	// вот тут в зависимости от того, какая атака(удар одиночный,ульта,волна) задавать атрибуты
	protected override void AttackEnemies()
	{
		if (isGiant)
		{
			GolemAttack();
		}
		else
		{
			// attack4 passes a dynamic knockback factor of 0.25; every other attack passes 1.
			float dynamicKnockback = 1;
			if (attack == (int)AttackID.attack4)
			{
				dynamicKnockback = 0.25f;
			}
			RangeAttackFromPosition(transform.position, attackRange, knockBackPower, dynamicKnockback);
		}
	}
    
	public override void OnArrowHit(BaseUnit target, Bullet bullet)
	{
		// Frost arrows deal the ice shards special's damage and knockback. Normal mage bullets do
		// an area hit with radius 2 around the target.
		if (bullet is WizardBulletSpeciality)
		{
			ApplyDamageOnUnit(target, GetSpecialById(SpecialID.iceshards)[SpecialParameterType.damage], GetSpecialById(SpecialID.iceshards)[SpecialParameterType.knockback]);
		}
		else if (bullet is WizardBullet)
		{
			RangeAttackFromPosition(target.transform.position, 2, knockBackPower);
		}
		else
		{
			base.OnArrowHit(target, bullet);
		}
	}
	
	public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		bool jumped = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
		// The scream plays only when the base call returns true.
		if (jumped)
		{
			soundEffects.PlaySFX("ScreamDamageSFX");
		}
		return jumped;
	}
	
	/// <summary>
	/// Called by Invoke once the giant duration ends. It pushes ToMage and restarts the comeback
	/// effect from an empty state.
	/// </summary>
	private void MorphBack()
	{
		stateMachine.PushEvent(FiniteStateMachineList.EventID.ToMage);
		mageComeBackEffect.Stop();
		mageComeBackEffect.Clear();
		mageComeBackEffect.Play(true);
	}
}
