/*
 * Timed damage area with three times: the collider turns on after startDelay, turns off at
 * duration plus endDelay, and the object is destroyed at the sum of all three. With the defaults
 * that is on at 0.5 s, off at 8 s and destroyed at 8.5 s. A character entering is registered with
 * a 0.1 s delay, and while it stays it is hit through onPuddleAttack.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScorpionPuddle: MonoBehaviour
{
    public OnPuddleAttack onPuddleAttack;

    public float startDelay = 0.5f;
    public float endDelay = 1.0f;
    public float duration = 7.0f;


	Dictionary<int, float> cooldowns = new Dictionary<int, float>();

	void Awake()
	{
		collider.enabled = false;

		Invoke("TurnOn", startDelay);
        Invoke("TurnOff", duration + endDelay);
		Destroy(gameObject, startDelay + endDelay + duration);
	}

	void TurnOn()
	{
		collider.enabled = true;
	}

	void TurnOff()
	{
		collider.enabled = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		BaseCharacter unitView = other.gameObject.GetComponent<BaseCharacter>();

		if (unitView != null)
		{
			int colliderInstanceID = other.gameObject.GetInstanceID();

			// Keyed by GameObject instance ID; entering again resets the delay.
			if (cooldowns.ContainsKey(colliderInstanceID))
			{
				cooldowns[colliderInstanceID] = Time.time + 0.1f;
			}
			else
			{
				cooldowns.Add(colliderInstanceID, Time.time + 0.1f);
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		BaseCharacter unitView = other.gameObject.GetComponent<BaseCharacter>();
		int colliderInstanceID = other.gameObject.GetInstanceID();
		
		// Only units registered on entry whose delay has passed are hit.
		if (unitView != null && cooldowns.ContainsKey(colliderInstanceID) && unitView.unit.Hp >= 0 &&  Time.time - cooldowns[colliderInstanceID] > 0)
		{
			if (onPuddleAttack != null)
			{
				onPuddleAttack(unitView.unit);
			}
			
			// After a hit the next one waits 1 s, so a unit standing in the puddle is hit about
			// once per second.
			cooldowns[colliderInstanceID] = Time.time + 1.0f;
		
		}
	}
}
