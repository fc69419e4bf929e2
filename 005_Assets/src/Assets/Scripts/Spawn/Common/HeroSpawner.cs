/*
 * Spawns enemyCount random prefabs, turning a direction from the hero's facing by equal angles;
 * when delay is negative it also registers the death observer itself, because TriggerSpawner skips
 * StartSpawn.
 */
using UnityEngine;

public class HeroSpawner : TriggerSpawner
{
    public int enemyCount;
    public GameObject[] prefabs;

    public override void SpawnAllEnemies()
    {
        if (delay < 0) {
            base.SpawnAllEnemies();
        }
        Vector3 direction = Hero.Unit.transform.forward;
        float rotationStep = 360/enemyCount;

        // The step rotation is built once and applied cumulatively, and integer division truncates
        // the angle.
        var rot = Quaternion.AngleAxis(rotationStep, Vector3.up);
        
        for (int i = 0; i < enemyCount; ++i)
        {
            InstantiateEnemy(prefabs[Random.Range(0, prefabs.Length)], direction, null);
            direction = rot * direction;
        }
    }
}
