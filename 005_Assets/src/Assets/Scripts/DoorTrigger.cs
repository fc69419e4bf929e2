/*
 * Keeps a door shut until every assigned spawner reports its enemies dead, then lets the hero's
 * navigation agent walk the door's nav mesh layer while the hero stands inside the trigger.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour 
{
	public EnemySpawner[] spawners;
	public string doorName;
	public GameObject blackWall;

	private int  spawnersCount;
	private bool allow;

	public bool Open {
		get{ return allow; }
		set{ allow = value; }
	}

	void Awake() 
	{
		foreach(EnemySpawner item in spawners)
		{
			// Assignment replaces, rather than adds to, any earlier callback on the spawner.
			item.onAllEnemiesDied = OnAllEnemiesDied;
		}
	}
 	
   	void OnTriggerEnter(Collider collider)
   	{
 		if(Hero.Unit.gameObject == collider.gameObject && allow) 
		{
			OpenDoor(Hero.Unit.navMeshAgent);			
		}  	
	}	

	void OnTriggerExit(Collider collider)
	{
		if(Hero.Unit.gameObject == collider.gameObject) 
		{
			CloseDoor(Hero.Unit.navMeshAgent);			
		}
	}

	private void OpenDoor(NavMeshAgent agent)
	{		
		agent.walkableMask |= 1 << (NavMesh.GetNavMeshLayerFromName(doorName) & 0xFF);
	}

	private void CloseDoor(NavMeshAgent agent)
	{
		agent.walkableMask &= ~(1 << (NavMesh.GetNavMeshLayerFromName(doorName) & 0xFF));
	}

	private void OnAllEnemiesDied()
	{
		// Counts the callbacks, and only the one that matches the spawner count unlocks the door.
		if(++spawnersCount != spawners.Length) return;

		allow = true;
		blackWall.SetActive(false);
		var doorTrigger = GetComponent<DoorTrigger>();
		if(doorTrigger != null) doorTrigger.Open = true;
		Hero.AllowLayer("Door1", true);
	}
}
