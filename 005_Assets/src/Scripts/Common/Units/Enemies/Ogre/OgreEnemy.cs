/*
 * Ogre enemy that clears the attack state's own actions and instead picks attack 1 or 2 with equal
 * odds, playing the attack animation name with that number appended. On ApplyDamage, attack 1 also
 * spawns a ground crack 1.5 units ahead, and damage uses the Attack1 or Attack2 special.
 */
using UnityEngine;

public class OgreEnemy : BaseEnemy
{	
	public GameObject crackedPrefab;

	protected override void Awake ()
	{
		base.Awake ();
		stateMachine.GetStateByName(FiniteStateMachineList.StateId.Attack).ResetCurrentActions(new FiniteStateMachineList.StateAction[0]);
	}

	protected override void StartAttack ()
	{
		RotateToTargetAction().Perform();
		// The choice is kept in attack so the later ApplyDamage event uses the matching special
		// and effect.
		attack = Random.Range(0.0f, 1.0f) < 0.5f ? 1 : 2;
		PlayAnimation(animationRunner.attackAnimationName + attack);
	}

	protected override void OnAnimationEvent (string eventName)
	{
		if(eventName == "ApplyDamage")
		{
			if(attack == 1)
			{
				AnimateCrack ();
			}

			AttackEnemies( GetSpecialById( attack == 1 ? SpecialID.Attack1 : SpecialID.Attack2 ) );

			return;
		}

		base.OnAnimationEvent(eventName);
	}
	
	protected void AnimateCrack()
	{
		GameObject crack = (GameObject)GameObject.Instantiate (crackedPrefab);
		Vector3 t = transform.position;
		crack.transform.position = t + transform.forward * 1.5f;
		GroundCrackEffect effect = crack.GetComponent<GroundCrackEffect> ();
		effect.PlayEffect ();
	}
}
