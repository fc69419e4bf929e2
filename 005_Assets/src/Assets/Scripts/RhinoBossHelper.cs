/*
 * Runs a rhino boss's stomp special on a cooldown. The boss first runs to a fixed scene point
 * named "BossPosition". A timed call then starts the stomp animation, and an animation event fires
 * a projectile and a particle effect. Stopping the special records the time for the cooldown
 * check. The parameter saved with the special picks which stomp animation plays.
 */
using Obravel.Operations;
using Condition = FiniteStateMachineList.Condition;
using ConditionDelegate = FiniteStateMachineList.ConditionDelegate;
using DelegateAction = FiniteStateMachineList.DelegateAction;
using DelegateCondition = FiniteStateMachineList.DelegateCondition;
using State = FiniteStateMachineList.State;
using StateAction = FiniteStateMachineList.StateAction;
using StateActionDelegate = FiniteStateMachineList.StateActionDelegate;
using StateId = FiniteStateMachineList.StateId;
using Transition = FiniteStateMachineList.Transition;
using TransitionID = FiniteStateMachineList.TransitionID;
using UpdateStateAction = FiniteStateMachineList.UpdateStateAction;
using UpdateStateDelegate = FiniteStateMachineList.UpdateStateDelegate;
using UnityEngine;
using Obravel.Storage;
using Obravel.Common.Unity3d;
using Obravel.Extentions.Unity3d;
using Obravel.Common;

public static class RhinoBossHelper {

	public static void Init(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss) {
		var rhinoBossTrans = GameObject.Find("BossPosition");
		// Starting the cooldown clock at Init means the first stomp has to wait out a full
		// cooldown.
		rhinoBoss.LastStompSpecial = Time.time;
		rhinoBoss.BossStompTransform = rhinoBossTrans.transform;
	}

	public static Special ChooseSpecial(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss, ref int par) {

		var stompSpecial = baseEnemy.GetSpecialById(SpecialID.StompSpecial);

		if (stompSpecial != null && Time.time - rhinoBoss.LastStompSpecial > stompSpecial.cooldown) {

			// A networked boss always uses variant 2. Offline, variant 1 is used below 50% HP and
			// variant 2 otherwise.
			par = rhinoBoss.IsNetwork ? 2 : baseEnemy.HpPercent < 0.5f ? 1 : 2;

			return stompSpecial;
		}

		return null;

	}

	public static void  StartSpecial(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss) {

		if (baseEnemy.IsCurrentSpecial(SpecialID.StompSpecial)) {
			// The boss runs to the stomp point, and StartStomp is scheduled for when it should
			// arrive: distance divided by agent speed. For example, 14 units at speed 3.5 gives 4
			// seconds. Any pending call is cancelled first, so a restarted special never stomps
			// twice.
			baseEnemy.SetDestinationCorrected(rhinoBoss.BossStompTransform.position);
			baseEnemy.PlayAnimation("run");
			baseEnemy.CancelInvoke("StartStomp");
			baseEnemy.Invoke("StartStomp",
				Vector3.Distance(baseEnemy.transform.position, rhinoBoss.BossStompTransform.position) / baseEnemy.navMeshAgent.speed);
		}
	}

		public static void  PerformSpecial(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss) {

		// While the stomp is playing, the boss keeps turning toward its target on each call.
		if (baseEnemy.IsCurrentSpecial(SpecialID.StompSpecial) && rhinoBoss.IsStartStomp) {
			baseEnemy.RotateToTargetAction().Perform();
		}

	}

	public static void  StopSpecial(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss) {
		if (baseEnemy.IsCurrentSpecial(SpecialID.StompSpecial)) {
			// Resets the cooldown clock and clears the stomp flag that gates turning.
			rhinoBoss.LastStompSpecial = Time.time;
			rhinoBoss.IsStartStomp = false;
		}
	}

	public static void OnArrowHit(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss, BaseUnit target, Bullet bullet) {

		Special stompSpecial = baseEnemy.GetSpecialById(SpecialID.StompSpecial);
		// Projectile hits use the stomp special's knockback and damage values, whatever special is
		// current.
		baseEnemy.ApplyDamageOnUnit(target,stompSpecial[SpecialParameterType.knockback], stompSpecial[SpecialParameterType.damageMultiplier]);
	}

	public static void OnAnimationEventStompSpecial(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss, string eventName) {
		switch (eventName) {

			case "ApplyDamage":

				baseEnemy._bulletObject = baseEnemy.InstantiateBullet() as GameObject;
				if (baseEnemy._bulletObject != null) {
					Bullet bullet = baseEnemy._bulletObject.GetComponent<Bullet>();
					bullet.Shoot(baseEnemy, false, baseEnemy.TargetEnemy, baseEnemy.OnArrowHit);
				}

				baseEnemy._bulletObject = null;

				// The particle start rotation is given in radians. A yaw of 180 degrees gives (180
				// − 90) × Deg2Rad ≈ 1.571. The effect is stopped by a timed call 2.2 seconds
				// later.
				if (rhinoBoss.StompAttackEffect.gameObject.activeSelf) {
					rhinoBoss.StompAttackEffect.startRotation = (baseEnemy.transform.eulerAngles.y - 90.0f) * Mathf.Deg2Rad;
					rhinoBoss.StompAttackEffect.Play();
					baseEnemy.Invoke("StopStompEffect", 2.2f);
				}

				break;
			case "AttackFinished":

				baseEnemy.StopSpecial();
				break;
		}
	}

	public static void StartStomp(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss) {

		rhinoBoss.IsStartStomp = true;
		baseEnemy.RotateToTargetAction().Perform();

		int indexForAnimation;
		if (rhinoBoss.IsNetwork) {
			indexForAnimation = 2;
		} else {
			// Offline, the animation index is the parameter stored in state data with the special,
			// which gives "attackRange1" or "attackRange2".
			indexForAnimation = (int)baseEnemy.stateMachine[FiniteStateMachineList.StateDataID.ParameterForSpecial];
		}
		baseEnemy.PlayAnimation("attackRange" + indexForAnimation);
	}

	public static void StopStompEffect(BaseEnemy baseEnemy, IRhinoBoss rhinoBoss) {
		rhinoBoss.StompAttackEffect.Stop();
	}

	private static bool IsNotNetworkOrIsMasterClient(IRhinoBoss rhinoEnemy) {
		return !rhinoEnemy.IsNetwork || PhotonNetwork.isMasterClient;
	}
}
