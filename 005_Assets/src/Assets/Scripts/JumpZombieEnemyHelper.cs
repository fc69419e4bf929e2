/*
 * Gives a jumping zombie a jump special that it uses only now and then. A flag that flips at
 * random decides whether the next check may jump; when it may, the jump fires only if the nearest
 * hero is between the special's min and max range. Jump timing comes from animation events, which
 * move the zombie toward its target and end the special. Init sets up the flag and, when not
 * networked, adds a run-state transition that only stores the chosen special.
 */
using UnityEngine;
using Transition = FiniteStateMachineList.Transition;
using Condition = FiniteStateMachineList.Condition;
using DelegateCondition = FiniteStateMachineList.DelegateCondition;
using StateAction = FiniteStateMachineList.StateAction;
using DelegateAction = FiniteStateMachineList.DelegateAction;
using State = FiniteStateMachineList.State;
using StateId = FiniteStateMachineList.StateId;
using TransitionID = FiniteStateMachineList.TransitionID;
using ConditionDelegate = FiniteStateMachineList.ConditionDelegate;
using StateActionDelegate = FiniteStateMachineList.StateActionDelegate;
using Obravel.Common;

public class JumpZombieEnemyHelper {

	public JumpZombieEnemyHelper() {
	}

	public static void Init(BaseEnemy baseEnemy, IJumpZombieEnemy enemy) {
		State runState = baseEnemy.stateMachine.GetStateByName(StateId.Run);
		State specialState = baseEnemy.stateMachine.GetStateByName(StateId.Special);

		// The first jump chance is a coin flip (probability 0.5).
		enemy.IsJumpAllow = CustomRandom.RandomRange() < 0.5;

		if (!enemy.IsNetwork) {
			var ToJumpSpecialTransition =
				Transition
					.ToState(specialState, TransitionID.runToJumpSpecial)
					.WithCondition(new DelegateCondition(
						() => {
						// The transition always returns false, so it never switches state itself.
						// It only runs the chooser and stores any special it returns in the state
						// machine data.
						int par = 0;
						Special special = enemy.ChooseSomeSpecial(
							                  ref par);
						if (special != null) {
							baseEnemy.stateMachine[FiniteStateMachineList.StateDataID.Special] =
								special;
						}
						return false;
					})
					);		
			runState.AddTransitionsBefore(ToJumpSpecialTransition);
		}
	}

	public static void Start(BaseEnemy baseEnemy, IJumpZombieEnemy enemy) {
		// Plays the jump clip at 75% speed, which stretches the time between its events.
		baseEnemy.animationRunner.animation["attackjump"].speed = 0.75f;
	}

	public static void StartSpecial(BaseEnemy baseEnemy, IJumpZombieEnemy enemy) {
			
		if(baseEnemy.IsCurrentSpecial(SpecialID.JumpSpecial)) {			
			
			baseEnemy.RotateToTargetAction().Perform();
			baseEnemy.PlayAnimation("attackjump");
		}
	}

	public static bool OnAnimationEvent(BaseEnemy baseEnemy, IJumpZombieEnemy enemy, string eventName) {

		// Events are handled only while JumpSpecial is current. Otherwise false is returned, and
		// so is it for any other event name.
		if(baseEnemy.IsCurrentSpecial(SpecialID.JumpSpecial)){
			switch(eventName){
				case "JumpForward":
					baseEnemy.JumpToTarget(0, baseEnemy.CurrentSpecial[SpecialParameterType.jumpTime], baseEnemy.CurrentSpecial[SpecialParameterType.maxJumpDistance]);
					return true;
				
				case "AttackFinished":
					baseEnemy.StopSpecial();
					return true;
			}
		}

		return false;
	}

	private static bool IsNotNetworkOrIsMasterClient(IJumpZombieEnemy enemy) {
		return !enemy.IsNetwork || PhotonNetwork.isMasterClient;
	}

	/// <summary>
	/// The out parameter par is set to 1 when a jump is allowed afterward and 0 otherwise, but it
	/// is left unchanged when the jump special is returned.
	/// </summary>
	public static Special ChooseSpecial(BaseEnemy baseEnemy, IJumpZombieEnemy enemy, ref int par) {

		Special jumpSpecial = baseEnemy.GetSpecialById(SpecialID.JumpSpecial);
		if (enemy.IsJumpAllow) {
			float heroDistance;
			BaseUnit unit = UnitCollection.GetShortDistanceToUnit(baseEnemy.transform.position, UnitType.Hero,
				                out heroDistance);

			// Both range checks are strict. With a min of 3 and a max of 10, a hero 5 units away
			// triggers the jump, but a hero exactly 10 units away does not.
			if (heroDistance < jumpSpecial[SpecialParameterType.maxRange] && heroDistance > jumpSpecial[SpecialParameterType.minRange]) {
				// After a jump, a coin flip decides whether the next check may jump again.
				enemy.IsJumpAllow = CustomRandom.RandomRange() < 0.5;
				baseEnemy.ChangeTargetOn(unit);
				return jumpSpecial;
			}

		} else if (CustomRandom.RandomRange() < 0.5) {
			float heroDistance;
			baseEnemy.ChangeTargetOn(UnitCollection.GetShortDistanceToUnit(baseEnemy.transform.position,
				UnitType.Hero, out heroDistance));

			// When jumping is not allowed, a coin flip may turn it back on, but only while the
			// nearest hero is closer than the minimum range.
			enemy.IsJumpAllow = heroDistance < jumpSpecial[SpecialParameterType.minRange];
		}
		par = enemy.IsJumpAllow ? 1 : 0;
		return null;

	}
}
