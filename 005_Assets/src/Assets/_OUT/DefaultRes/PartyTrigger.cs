/*
 * Counts hero and buddy colliders inside the trigger and, once that count exceeds the living
 * buddies in Hero.party, sends the configured message to the game manager and destroys itself.
 */
using UnityEngine;

public class PartyTrigger : MonoBehaviour 
{
	public GameObject gameManager;
	public string message;
	
	protected bool once;
	
	private int buddyCount;	
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		if (once)
		{
			return;
		}
		
		if(other.GetComponent<Hero>() != null || other.GetComponent<Buddy>() != null)
		{
			++buddyCount;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<Hero>() != null || other.GetComponent<Buddy>() != null)
		{
			--buddyCount;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		// With two living buddies, it fires on the first stay callback with three counted
		// colliders inside.
		if (!once && buddyCount > AliveBuddiesCount())
		{
			once = true;
			gameManager.SendMessage(message);
			gameObject.collider.enabled = false;
			Destroy(gameObject);
		}
	}
	
	static int AliveBuddiesCount()
	{
		int count = 0;
		foreach(Buddy buddy in Hero.party)
		{
			if(!buddy.unit.IsDead)
			{
				++count;
			}
		}
		return count;
	}
}
