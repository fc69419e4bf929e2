/*
 * Shared setup for priest enemies that only heal, called with the same enemy as both BaseEnemy and
 * IAcultistPriestEnemy. Init strips movement and combat states, replaces the death handling and
 * starts the heal special. StartSpecial then runs a once-per-second heal loop while the enemy
 * lives, offline or on the master client only.
 */
using UnityEngine;
using FiniteStateMachineList;
using System.Collections;

public static class AcultistPriestEnemyHelper
{
	public static void Init(BaseEnemy baseEnemy, IAcultistPriestEnemy enemy)
	{
		// Emptying these states leaves the priest standing in place, healing.
		baseEnemy.stateMachine.GetStateByName (StateId.Run).Clear();
		baseEnemy.stateMachine.GetStateByName (StateId.Attack).Clear ();
		baseEnemy.stateMachine.GetStateByName (StateId.GotHit).Clear ();
		baseEnemy.stateMachine.GetStateByName (StateId.Forced).Clear ();
			
		baseEnemy.stateMachine.GetStateByName(StateId.Death).ResetEntryActions( new StateAction[] {
			baseEnemy.PostNotificationAction(DelegateNotificationCenter.NotificationID.OnEnemyDeath),
			new DelegateAction(() => {
				baseEnemy.CancelInvoke("OnKnockbackFinished");
				baseEnemy.CleanActiveBuffs();

				baseEnemy.PlayAnimation("deathAll");

				// Turns off the heal particles on death.
				enemy.HealEffect.enableEmission = false;

				baseEnemy._bloodEffect.Play ();
				if (baseEnemy.hudHealthBar != null)
					GameObject.Destroy (baseEnemy.hudHealthBar.transform.parent.gameObject);

				if (baseEnemy._decayEffect)
					baseEnemy.StartCoroutine ("DecayEffect", 1f);

				// Removed from the collection under its type.
				UnitCollection.Remove(baseEnemy.type, baseEnemy);
			})
		});

		baseEnemy.Special (SpecialID.HealSpecial);
	}

	public static void StartSpecial(BaseEnemy baseEnemy, IAcultistPriestEnemy enemy)
	{
		if (baseEnemy.IsCurrentSpecial (SpecialID.HealSpecial)) {
			baseEnemy.PlayAnimation ("Healing");
			// In a networked game, only the master runs the heal loop.
			if (IsNotNetworkOrIsMasterClient(enemy))
				baseEnemy.StartCoroutine (Healing (baseEnemy, enemy));
		} 
	}

	private static IEnumerator Healing(BaseEnemy baseEnemy, IAcultistPriestEnemy enemy) 
	{	
		while (!baseEnemy.IsDead) {
			if (enemy.HealTarget != null)
				enemy.HealTarget.ApplyHeal (baseEnemy.CurrentSpecial [SpecialParameterType.regen] * enemy.HealTarget.GetCurrentStats.Health);
			
			yield return new WaitForSeconds (1);
		}
	}

	public static void PerformSpecial(BaseEnemy baseEnemy, IAcultistPriestEnemy enemy) {
	}

	private static bool IsNotNetworkOrIsMasterClient(IAcultistPriestEnemy enemy) {
		return !enemy.IsNetwork || PhotonNetwork.isMasterClient;
	}
}
