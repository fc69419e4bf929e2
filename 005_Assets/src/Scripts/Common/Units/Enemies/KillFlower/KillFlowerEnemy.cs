/*
 * Flower enemy whose idle and run states skip the normal attack and enter Special through a
 * condition that picks a ranged shot or a melee hit by distance to the nearest hero. The condition
 * stores the chosen special in the state machine data before returning true. Arrows are created on
 * the CreateArrow animation event, and the special stops on AttackFinished.
 */
using UnityEngine;
using FiniteStateMachineList;

public class KillFlowerEnemy : BaseEnemy
{
	public float shootRange = 10.0f;
	
	
	protected override void Awake ()
	{
		base.Awake();
		
		State specialState = stateMachine.GetStateByName(StateId.Special);
		
		State idleState = stateMachine.GetStateByName(StateId.Idle);
		State runState = stateMachine.GetStateByName(StateId.Run);
		
		// The normal attack transitions are removed so that fighting starts through the special
		// transitions placed before the remaining ones.
		idleState.RemoveTransition(TransitionID.idleToAttack);
		runState.RemoveTransition(TransitionID.runToAttack);
		
		Transition toSpecialFromIdle = Transition.ToState(specialState, TransitionID.idleToSpecial).WithCondition(ConditionToSpecial());
		Transition toSpecialFromRun = Transition.ToState(specialState, TransitionID.runToSpecial).WithCondition(ConditionToSpecial());
		
		idleState.AddTransitionsBefore(toSpecialFromIdle);
		runState.AddTransitionsBefore(toSpecialFromRun);

	}
	
	protected override void Start ()
	{
		base.Start ();
		
		animationRunner.animation["attack1"].speed = 0.5f;
	}

    protected override void StartSpecial ()
	{
		base.StartSpecial ();
		
		if (IsCurrentSpecial(SpecialID.ShootSpecial))
		{
			PlayAnimation("attack1");
		}
		
		if (IsCurrentSpecial(SpecialID.HitSpecial))
		{
			PlayAnimation("attack2");
		}
	}

	/// <summary>
	/// Does not call the base; during a shot it keeps turning toward the target, and a hit does no
	/// per-frame work here.
	/// </summary>
	protected override void PerformSpecial ()
	{
		if(IsCurrentSpecial(SpecialID.ShootSpecial))
		{
			RotateToTargetAction().Perform();
		}
	}
	
	
	/// <summary>
	/// Shoots when the nearest hero is beyond attackRange but within shootRange, hits when within
	/// attackRange, and otherwise returns null. With attackRange 2 and shootRange 10, distance 6
	/// gives the shot, 1.5 the hit, and 12 nothing.
	/// </summary>
	Special ChooseSpecial()
	{
		if(HasTarget() && CheckCloseRange(shootRange))
		{
			return GetSpecialById(SpecialID.ShootSpecial);
		}
		
		float distance;
		BaseUnit target = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distance);

		// Retargets to the nearest hero before the melee range test.
		ChangeTargetOn(target);
		
		
		if(HasTarget() && distance < attackRange)
		{
			return GetSpecialById(SpecialID.HitSpecial);
		}
		
		return null;
	}
	
	bool CheckCloseRange(float range)
	{
		float distance;
		BaseUnit target = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distance);
		
		if(target == null)
		{
			return false;
		}

		ChangeTargetOn(target);
		
		// Both bounds are strict, so a distance equal to attackRange or to range does not count.
		return distance > attackRange && distance < range;
	}

	protected override void AttackEnemies ()
	{
		AttackEnemies (CurrentSpecial);
	}
	
	protected override void OnAnimationEvent(string eventName)
	{
		// Handled before the base, so CreateArrow never reaches it; the bullet is parented to the
		// spawn point with a -90 degree yaw.
		if(eventName == "CreateArrow")
		{
			_bulletObject = Instantiate(newBulletPrefab) as GameObject;
			_bulletObject.transform.parent = arrowSpawnPosition.transform;
			_bulletObject.transform.localPosition = Vector3.zero;
			_bulletObject.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
			return;
		}

		base.OnAnimationEvent(eventName);
		if(eventName == "AttackFinished")
		{			
			StopSpecial();
		}
	}
	
	DelegateCondition ConditionToSpecial()
	{
		return new DelegateCondition(()=>{

			Special special = ChooseSpecial();

			if(special != null)
			{
				// The chosen special is stored for the Special state before the transition fires.
				stateMachine [StateDataID.Special] = special;
				return true;
			}
			
			return false;
		});
	}
}
