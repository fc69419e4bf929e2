/*
 * Bear boss that plays attack1 or attack2 for the chosen special, and when attack2 deals damage it
 * also spawns a ground-crack effect 1.5 units in front of itself.
 */
using UnityEngine;

public class BearEnemy : BaseAttackBoss
{
	public GameObject crackedPrefab;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start ()
	{
		base.Start ();

		animationRunner.animation["attack1"].speed = 1.0f;
		animationRunner.animation["attack2"].speed = 1.0f;
	}

	/// <summary>
	/// After the base plays the animation numbered by the special's parameter, this plays attack1
	/// or attack2 again by special ID; if neither ID matches, nothing more is played here.
	/// </summary>
	protected override void StartSpecial ()
	{
		base.StartSpecial ();

		if (IsCurrentSpecial(SpecialID.Attack1))
		{
			PlayAnimation("attack1");
		}

		if (IsCurrentSpecial(SpecialID.Attack2))
		{
			PlayAnimation("attack2");
		}
	}

	protected override void OnAnimationEvent(string eventName)
	{
		base.OnAnimationEvent(eventName);

		if(eventName == "ApplyDamage" && IsCurrentSpecial(SpecialID.Attack2))
		{
			AnimateCrack ();
		}
	}
	
	/// <summary>
	/// The crack is placed by world position with no parent, so it stays where the bear struck.
	/// </summary>
	protected void AnimateCrack()
	{
		GameObject crack = (GameObject)GameObject.Instantiate (crackedPrefab);
		Vector3 t = transform.position;
		crack.transform.position = t + transform.forward * 1.5f;
		GroundCrackEffect effect = crack.GetComponent<GroundCrackEffect> ();
		effect.PlayEffect ();
	}


}
