/*
 * Spawns the count of enemies configured on each point that has an EnemySpawnPointBase, taking the
 * points from _spawnPoints or from all child transforms. Start precomputes shouldSpawn, and
 * SpawnAllEnemies resets and recounts it while spawning.
 */
using UnityEngine;

public class SpawnPointsEnemySpawner : EnemySpawner
{
    public bool targeted;
    public Transform[] _spawnPoints;
	public Transform parent;
	public bool immediately = true;

	protected void Start()
	{

		if (_spawnPoints == null || _spawnPoints.Length == 0)
		{
			// GetComponentsInChildren also returns this object's own transform.
			_spawnPoints = gameObject.GetComponentsInChildren<Transform>();
		}

		recalculateSpawns();
	}

	public override int recalculateSpawns()
	{
		// Adds onto the current shouldSpawn rather than resetting it first.
		foreach (var point in _spawnPoints)
		{
			var enemyPointComp = point.GetComponent<EnemySpawnPointBase>();
			if (enemyPointComp == null)
				continue;

			shouldSpawn += enemyPointComp.count;
		}
		return shouldSpawn;
	}

	public override void SpawnAllEnemies()
	{
		base.SpawnAllEnemies();
		
		// Places each enemy half a unit below its point.
		Vector3 enemyOffsetPos = new Vector3(0.0f, -0.5f, 0.0f);

		if (_spawnPoints == null) return;
		// Reset so that Start's precount is not added twice.
		shouldSpawn = 0;
        foreach (var point in _spawnPoints)
        {
            var enemyPointComp = point.GetComponent<EnemySpawnPointBase>();
            if (enemyPointComp == null)
                continue;

            shouldSpawn += enemyPointComp.count;

            for (int i = 0; i < enemyPointComp.count; i++)
            {
                var enemy = enemyPointComp.GetPrefab();
                // immediately skips the one-second birth effect; otherwise each enemy waits for it
                // in its own coroutine.
                if (immediately)
                {
                    InstantiateImmediately(enemy, point.position + enemyOffsetPos, point.rotation);
                }
                else
                {
                    StartCoroutine(InstantiateEnemy(enemy, point.position + enemyOffsetPos, point.rotation));
                }
            }
        }
	}
}
