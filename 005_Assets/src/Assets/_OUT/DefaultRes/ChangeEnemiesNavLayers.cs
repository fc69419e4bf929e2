/*
 * On Awake, subscribes to the assigned spawners, or to child spawners when none are assigned, then
 * ORs each named navmesh layer into every spawned enemy's walkable mask.
 */
using UnityEngine;

public class ChangeEnemiesNavLayers : MonoBehaviour
{
	public EnemySpawner[] enemySpawners;
	public string[] layerNames;

	void Awake()
	{
		if(enemySpawners.Length == 0)
		{
			enemySpawners = gameObject.GetComponentsInChildren<EnemySpawner>();
		}
		
		foreach(EnemySpawner spawner in enemySpawners)
		{
			spawner.onEnemySpawned += OnEnemySpawned;
		}
	}

	void OnEnemySpawned(BaseEnemy enemy)
	{
		foreach(string layerName in layerNames)
		{
			enemy.GetComponent<NavMeshAgent>().walkableMask |= 1 << (NavMesh.GetNavMeshLayerFromName(layerName) & 31);
		}
	}
}
