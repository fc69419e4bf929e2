/*
 * Scorpion boss that adds a transition from Idle and Run into Special, taken whenever the
 * ToxicShoot cooldown has run out. When attacking otherwise, it picks a special by rate. The
 * poison shot follows the animation: CreateArrow spawns the bullet and a start effect at the spawn
 * point, ShootArrow fires the bullet at the hero, and AttackFinished ends the special. Bullet hits
 * come back through OnArrowHit and use the ToxicShoot knockback and damage multiplier.
 */
using UnityEngine;
using System;

public class ScorpionBoss : BaseEnemy
{

	public ParticleSystem startBulletEffectPrefab;

	/// <summary>
	/// Time ToxicShoot was last chosen; setting it in Awake makes the first poison shot wait a full
	/// cooldown.
	/// </summary>
	protected float lastTimeInSpecial;
    bool shootStarted = false;

	public ScorpionBoss()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		lastTimeInSpecial = Time.time;


		// The condition tests and commits together: a chosen special is stored in the machine's
		// Special slot before the transition returns true, and the Special state reads it from
		// there.
		var transitionToSpecial = FiniteStateMachineList.Transition.ToState(stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special), FiniteStateMachineList.TransitionID.toSpecial).
										WithCondition(
											new FiniteStateMachineList.DelegateCondition(() => {
												var newSpecial = ChooseSpecial();

												if (newSpecial == null)
												{
													return false;
												}

												stateMachine[FiniteStateMachineList.StateDataID.Special] = newSpecial;
												return true;
											}));
        // Idle and Run share this one transition object.
        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle).AddTransitionsAfter(transitionToSpecial);
        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run).AddTransitionsAfter(transitionToSpecial);
	}

	protected override void Start()
	{
		base.Start();
		animationRunner.animation["attack1"].speed = 1;
    }

    protected override void StartAttack()
    {
        // Rates are added up in list order, and the first special whose running total is above rnd
        // starts. With rates 0.3 and 0.7, rnd 0.5 passes 0.3 and stops at 1.0, picking the second.
        // If the rates add up to less than 1, a high rnd starts nothing and an error is logged.
        float rnd = UnityEngine.Random.Range(0, 1.0f);
        RotateToTargetAction().Perform();
        float summurate = 0;
        foreach(var special in specials)
        {
            summurate += special[SpecialParameterType.rate];
            if (rnd < summurate)
            {
                Special(special);
                return;
            }
        }

        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Special not started for boss: {0}.", name);
    }


	protected virtual Special ChooseSpecial()
	{
		// Elapsed time must be strictly greater than the cooldown: with cooldown 10 and the last
		// shot at 20 s, the shot is chosen at 30.1 s but not at 30 s.
		if (Time.time - lastTimeInSpecial> GetSpecialById(SpecialID.ToxicShoot).cooldown)
		{
			lastTimeInSpecial = Time.time;

			// Targets the hero, the same unit the bullet is later fired at.
			ChangeTargetOn(Hero.Unit);

			return GetSpecialById(SpecialID.ToxicShoot);
		}


		return null;
	}


	protected override void StartSpecial()
	{
		base.StartSpecial();	
      
		// The three checks are independent, so only the branch for the current special plays an
		// animation.
		if (IsCurrentSpecial(SpecialID.ToxicShoot))
		{
			RotateToTargetAction().Perform();
			PlayAnimation("attackPoison");
		}

        if (IsCurrentSpecial(SpecialID.Attack1))
        {
            PlayAnimation("attack1");
        }
        if (IsCurrentSpecial(SpecialID.Attack2))
        {
            PlayAnimation("attack2");
        }
    }
    protected override void PerformSpecial()
    {
        base.PerformSpecial();

        if (IsCurrentSpecial(SpecialID.ToxicShoot) && !shootStarted)
        {
        }        
    }

	protected override void OnAnimationEvent(String eventName)
	{
		if (IsCurrentSpecial(SpecialID.ToxicShoot))
		{
			if (eventName == "CreateArrow")
			{
				// Parented to the spawn point at zero offset, so the bullet follows the animation
				// until ScorpionBullet.Shoot moves it to the arrow parent.
				_bulletObject = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position,
				                            Quaternion.identity) as GameObject;

				_bulletObject.transform.parent = arrowSpawnPosition.transform;
				_bulletObject.transform.localPosition = new Vector3(0,0,0);
				_bulletObject.transform.localRotation = Quaternion.identity;

				ParticleSystem _particleSystem = Instantiate(startBulletEffectPrefab,
				                                             arrowSpawnPosition.transform.position,
				                                             Quaternion.identity) as ParticleSystem;
				
				_particleSystem.transform.parent = arrowSpawnPosition.transform;
				_particleSystem.transform.localPosition = Vector3.zero;
				_particleSystem.Play();
				Destroy(_particleSystem, 4);
				
			}

			if (eventName == "ShootArrow")
			{
                shootStarted = true;
                ScorpionBullet bullet = _bulletObject.GetComponent<ScorpionBullet>();
				// Needs CreateArrow to have run earlier in the same animation; the field is
				// cleared afterwards so the fired bullet is no longer tracked.
				bullet.Shoot(this, false, Hero.Unit, OnArrowHit);
                _bulletObject = null;
			}

			if (eventName == "AttackFinished")
			{
                shootStarted = false;
				StopSpecial();
			}

		}else
        if (eventName == "ApplyDamage")
        {
            // Outside ToxicShoot, ApplyDamage and AttackFinished are handled here for the melee
            // specials, and only other events reach the base class.
            AttackEnemies(CurrentSpecial);
            
        }else
        if (eventName == "AttackFinished")
        {
            StopSpecial();
		}
		else
		{
			base.OnAnimationEvent(eventName);
		}
	}

	
	public override void OnArrowHit(BaseUnit target, Bullet bullet)
	{
		// Only ScorpionBullet hits count, and the damage values always come from ToxicShoot,
		// whatever special is current.
		if (bullet is ScorpionBullet)
		{
		    ApplyDamageOnUnit(target,
		                      GetSpecialById(SpecialID.ToxicShoot)[SpecialParameterType.knockback],
		                      GetSpecialById(SpecialID.ToxicShoot)[SpecialParameterType.damageMultiplier]);
		    bullet.EmitEffect(60);
		}
	}
}
