/*
 * Point spawner for pylons that stops the global enemy spawner once its enemies are spawned. On
 * OnEnemyDeath from one of its own spawned objects it reports that enemy, counts it, and fires
 * onAllEnemiesDied when Dead reaches ShouldSpawn.
 */
using UnityEngine;

public class PilonSpawner : PointSpawner
{
	public override void SpawnAllEnemies ()
	{
		base.SpawnAllEnemies ();
		EnemySpawner.isWorking = false;
	}

	protected override void OnEnemyDeath (NotificationCenter.Notification notification)
	{
		// Deaths of enemies from other spawners, or deaths while this spawner is inactive, are
		// ignored.
		if(gameObject.activeSelf == false || spawnedEnemies.Contains(notification.sender.gameObject) == false )
		{
			return;
		}

		if(spawnedEnemies.Contains(notification.sender.gameObject))
		{
			if(onEnemyDied != null)
			{
				foreach(GameObject item in spawnedEnemies)
				{
					if(item == notification.sender.gameObject)
					{
						onEnemyDied(item.GetComponent<BaseEnemy>());
						break;
					}
				}
			}
			
			dead++;
		}
		
		if(Dead >= ShouldSpawn)
		{
			if(onAllEnemiesDied != null)
			{
				onAllEnemiesDied();
			}
		}
	}
	
}
