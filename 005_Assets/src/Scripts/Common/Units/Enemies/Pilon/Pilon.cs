/*
 * Pylon enemy with an empty move action and cleared run, attack, hit, forced and spawn states. Its
 * death posts OnEnemyDeath and plays a random death animation. Revive heals half of base health
 * and, if the pylon is still dead, pushes OnResurect; the replacement toIdle transition routes
 * that event back to Idle, and the death exit action refills the health bar and resets rotation.
 */
using UnityEngine;
using Common.Types;

public class Pilon : BaseEnemy
{
	protected override void Awake ()
    {
        // Type is set before base Awake, so it is already in place while the base set-up runs.
        type = UnitType.Pilon;
		base.Awake ();

		mobType = Common.Types.MobType.Pilon;

		stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run).Clear();
		stateMachine.GetStateByName(FiniteStateMachineList.StateId.Attack).Clear();
		stateMachine.GetStateByName(FiniteStateMachineList.StateId.GotHit).Clear();
		stateMachine.GetStateByName(FiniteStateMachineList.StateId.Forced).Clear();

		FiniteStateMachineList.State spawnStateId = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Spawn);

		// The spawn state may not exist, so it is cleared only when found.
		if(spawnStateId != null)
		{
			spawnStateId.Clear();
		}
		
		FiniteStateMachineList.State deathState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death)
			.ResetEntryActions(PostNotificationAction(DelegateNotificationCenter.NotificationID.OnEnemyDeath),
			   new FiniteStateMachineList.DelegateAction(()=>{

				CancelInvoke("OnKnockbackFinished");

				CleanActiveBuffs();
				// Random.Range with ints excludes the upper bound, so with deathCount 3 this plays
				// death1 to death3.
				PlayAnimation( animationRunner.deathAnimationName + (Random.Range(0, deathCount)+1));
			})
		).AddExitActions( new FiniteStateMachineList.DelegateAction(() => 
		                 {
			hudHealthBar.sliderValue = 1.0f;
			gameObject.transform.rotation = Quaternion.identity;
		}));

		
		FiniteStateMachineList.State idleState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);

		FiniteStateMachineList.Transition toIdle =
			FiniteStateMachineList.TransitionEvent.ToState(idleState, FiniteStateMachineList.TransitionID.toIdle)
			.OnEvents(FiniteStateMachineList.EventID.OnForcePositionStop, FiniteStateMachineList.EventID.OnEvasionStop, FiniteStateMachineList.EventID.OnResurect);

		// The existing toIdle transition is removed first, so the new one, which adds OnResurect,
		// replaces it rather than sitting beside it.
		stateMachine
			.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toIdle)
			.AddEventTransitions (toIdle);
	}

	public override FiniteStateMachineList.StateAction MoveToTargetAction ()
	{
		return new FiniteStateMachineList.DelegateAction(()=>{
			
		});
	}

	public void Revive()
	{
        animationRunner.Play("idle");
        // With base hp 100, hp 0 becomes 50, and hp 80 becomes 100 after clamping.
        Hp = Mathf.Clamp(Hp + BaseStats.hp * 0.5f, 0, BaseStats.hp);

        if (IsDead)
        {
            stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnResurect);
            stateMachine.PushEvent(FiniteStateMachineList.EventID.OnResurect);
        }
	}
}
