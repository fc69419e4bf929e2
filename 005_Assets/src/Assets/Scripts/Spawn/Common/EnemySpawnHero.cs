/*
 * Spawns enemyCount random prefabs, turning a direction vector from the object's forward by equal
 * angles around the Y axis and passing that vector as the spawn position.
 */
using UnityEngine;

public class EnemySpawnHero : EnemyTimeSpawner
{
    public int enemyCount;
	public GameObject[] prefabs;

	public override void SpawnAllEnemies()
	{
        base.SpawnAllEnemies();
        Vector3 direction = gameObject.transform.forward;
        // Integer division, so 7 enemies give 51-degree steps and leave a gap.
        float rotationStep = 360/enemyCount;

        for (int i = 0; i < enemyCount; ++i)
        {
            InstantiateEnemy(prefabs[Random.Range(0, prefabs.Length)], direction, null);
            direction = Quaternion.AngleAxis(rotationStep, Vector3.up) * direction;
        }
    }
}
