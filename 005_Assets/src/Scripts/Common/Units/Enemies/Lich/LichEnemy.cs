/*
 * Skeleton variant that alternates a targeted shot with a plain ranged attack. StartAttack fires
 * the targeted special when its cooldown has passed, and otherwise plays attackRanged1 at the
 * nearest hero. The targeted special locks onto the hero, creates its bullet on CreateBullet and
 * fires it on Shoot. lastShootTime is stamped when the special starts and again when it stops, so
 * the cooldown counts from the end of the shot. Hits from the targeted bullet use that special's
 * knockback and damage multiplier.
 */
using UnityEngine;
using FiniteStateMachineList;

public class LichEnemy : SkeletonEnemy
{
	public GameObject targetBulletPrefab;
	public Transform arrowAttachPoint;

	float lastShootTime;
	
	protected override void Start ()
	{
		base.Start();
		// Run animation speed is reset to 1 after the skeleton base set-up.
		animationRunner.animation[ animationRunner.runAnimationName  ].speed = 1.0f;
	}

	protected override void StartAttack ()
	{
		Special targetShootSpecial = GetSpecialById(SpecialID.TargetShootSpecial);

		if(targetShootSpecial != null)
		{

			if(IsCooldownPast)
			{
				lastShootTime = Time.time;
				Special(targetShootSpecial);
			}
			else
			{
				float distanceToTarget;
				BaseUnit target = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distanceToTarget);
				ChangeTargetOn(target);
				RotateToTargetAction().Perform();
				PlayAnimation("attackRanged1");
			}

		}
		else
		{
			// Without the targeted special the lich pushes OnIdle instead of attacking.
			stateMachine.PushEvent(EventID.OnIdle);
		}

		return;
	}

	bool IsCooldownPast
	{
		get
		{
			Special targetSpecial = GetSpecialById(SpecialID.TargetShootSpecial);

			if(targetSpecial != null)
			{
				// With cooldown 5 and a shot that stopped at t = 10, the cooldown has not passed
				// at t = 14 and has passed at t = 15.1; before any shot lastShootTime is 0.
				return Time.time - lastShootTime > targetSpecial.cooldown;
			}

			return false;
		}
	}

	protected override void StartSpecial ()
	{
		base.StartSpecial ();

		if(IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			ChangeTargetOn(Hero.Unit);
			RotateToTargetAction().Perform();
			PlayAnimation("attackRanged2");
		}
	}

	protected override void PerformSpecial ()
	{
		base.PerformSpecial ();

		if(IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			RotateToTargetAction().Perform();
		}
	}

	public override void StopSpecial ()
	{
		if(IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			lastShootTime = Time.time;
		}

		base.StopSpecial ();
	}

	protected override void OnAnimationEvent(string eventName)
	{

		// While the targeted special is current, every event is handled here and none reaches the
		// base.
		if(IsCurrentSpecial(SpecialID.TargetShootSpecial))
		{
			if(eventName == "CreateBullet")
			{
				_bulletObject = Instantiate(targetBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
				_bulletObject.transform.parent = arrowSpawnPosition.transform;
				_bulletObject.transform.localPosition = Vector3.zero;
			}

			if(eventName == "Shoot")
			{
				ArchmageTargetBullet bulletComp = _bulletObject.GetComponent<ArchmageTargetBullet>();
				// The bullet is handed off and the reference cleared, so later events do not reuse
				// it.
				bulletComp.Shoot(this, false, TargetEnemy, OnArrowHit);
				_bulletObject = null;
				
			}

			if(eventName == "AttackFinished")
			{
				StopSpecial();
			}

			return;
		}
		else if(eventName == "CreateArrow")
		{
			_bulletObject = Instantiate(newBulletPrefab, arrowAttachPoint.position, Quaternion.identity) as GameObject;
			_bulletObject.transform.parent = arrowAttachPoint;
			_bulletObject.transform.localPosition = Vector3.zero;
			return;
		}
		else if(eventName == "AttackFinished")
		{
			// The plain ranged attack ends by pushing OnAttackFinished rather than through the
			// base handler.
			stateMachine.PushEvent(EventID.OnAttackFinished);
			return;
		}

		base.OnAnimationEvent(eventName);
	}

	public override void OnArrowHit (BaseUnit target, Bullet bullet)
	{
		// Knockback 2 and multiplier 1 apply to arrows from the plain attack.
		float knockback = 2.0f;
		float damageMulpiplier = 1.0f;

		if(bullet is ArchmageTargetBullet)
		{
			Special targetShootSpecial = GetSpecialById(SpecialID.TargetShootSpecial);
			knockback = targetShootSpecial[SpecialParameterType.knockback];
			damageMulpiplier = targetShootSpecial[SpecialParameterType.damageMultiplier];
		}

		ApplyDamageOnUnit(target, knockback, damageMulpiplier);
	}
}
