/*
 * Cultist enemy that can survive its first death by losing its head. The death state's entry
 * action either detaches the head and revives the body as a zombie, or runs the real death. Revive
 * pushes OnHeadOff after about 2.3 seconds; the death state takes that event as an interrupt, the
 * added event transition routes it to Idle, and the death exit action refills health. isHeadOff
 * makes the second death final.
 */
using UnityEngine;
using System.Collections;

public class AcultistEnemy : BaseEnemy
{
	public GameObject headObject;
	public bool isActive = false;
	bool isHeadOff = false;
	
	/// <summary>
	/// Reports not dead while headless, so during the zombie revival the unit is not treated as
	/// dead even when the base death check says so.
	/// </summary>
	public override bool IsDead
	{
		get
		{
			return base.IsDead && !isHeadOff;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		// The head has its own sub-animation controller that runs alongside the body; it is
		// dropped once the head falls off.
		animationRunner.subAnimationController = headObject.GetComponent<SubAnimationController>();
		
		FiniteStateMachineList.State deathState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death)
		.AddInterruptEvents(	FiniteStateMachineList.EventID.OnHeadOff );

		isActive = true;
		
		deathState.ResetEntryActions(
			new FiniteStateMachineList.DelegateAction(() => {

			CancelInvoke("OnKnockbackFinished");

				float rand = Random.Range(0.0f, 1.0f);

				// Half chance of beheading on the first death; a unit that is already headless
				// falls through to the full death.
				if(rand < 0.5f && !isHeadOff)
				{
					isHeadOff = true;
					headObject.transform.parent = null;

					
					PlayAnimation("deathHead");
					
					if(hudHealthBar != null)
					{
						(hudHealthBar).gameObject.SetActive(false);
					}

					// Type is None while reviving; Revive sets it back to Enemy.
					type = UnitType.None;

					StartCoroutine("Revive");
					StartCoroutine(DestroyHead());

					animationRunner.subAnimationController = null;
				}
				else
				{
					// deathAll for a normal death, deathZombi when the body was already headless.
					string animationName = "deathAll";
					
					if(isHeadOff)
					{
						animationName = "deathZombi";
					}
					
					CleanActiveBuffs();
					
					PlayAnimation( animationName );
					
					GenerateLoot();
					_bloodEffect.Play();
					
					if(hudHealthBar != null)
					{
						Destroy((hudHealthBar).transform.parent.gameObject);
					}
					
					if(_decayEffect)
					{
						StartCoroutine("DecayEffect", TIME_DELAY_AFTER_DEATH);
					}
					
					isHeadOff = false;
					isActive = false;
					// The unit is removed from the collection and OnEnemyDeath is posted in this
					// branch and not on beheading.
					UnitCollection.Remove(type, this);
					DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
				}
			})
		);
		
		deathState.AddExitActions(
			new FiniteStateMachineList.DelegateAction(() => 
			{
				// Runs when leaving Death, such as after the revival transition, and restores full
				// health from FinalStats.
				Hp = FinalStats.hp;

				if(hudHealthBar != null)
				{
					(hudHealthBar).gameObject.SetActive(true);
				}

				UpdateHealBar();
			}));
		
		
		FiniteStateMachineList.Transition toIdle = FiniteStateMachineList.TransitionEvent.ToState(stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle), FiniteStateMachineList.TransitionID.toIdleAfterDeath).
			OnEvents(FiniteStateMachineList.EventID.OnHeadOff);
		
		stateMachine.AddEventTransitions(toIdle);
	}


	protected override void Start ()
	{
		base.Start ();
		animationRunner.animation["run"].speed = 0.7f;
	}


	/// <summary>
	/// isActive stays false through the 0.5 s wait and the 1.8 s rise, after which OnHeadOff moves
	/// the machine from Death to Idle.
	/// </summary>
	IEnumerator Revive()
	{
		isActive = false;
		yield return new WaitForSeconds(0.5f);

		PlayAnimation("zombiUp");

		yield return new WaitForSeconds(1.8f);

		type = UnitType.Enemy;
		isActive = true;
		stateMachine.PushEvent(FiniteStateMachineList.EventID.OnHeadOff);
	}

	IEnumerator DestroyHead()
	{
		yield return new WaitForSeconds(3.5f);

		yield return new WaitForSeconds(0.5f);

		Transform headTransorm = headObject.transform;
		// The head sinks one unit per second until it is below y = -3; a head at y = 1 takes about
		// 4 seconds, then it is destroyed.
		while (headTransorm.position.y > -3.0f)
		{
			headTransorm.position = new Vector3(headTransorm.position.x, headTransorm.position.y - Time.deltaTime, headTransorm.position.z);
			yield return new WaitForEndOfFrame();
		}

		Destroy(headObject);
	}
}
