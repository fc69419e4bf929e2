/*
 * Spawns all enemies once, spawnTime seconds after Start.
 */
using UnityEngine;

public class EnemyTimeSpawner : EnemySpawner
{
    public float spawnTime;
    public BaseUnit target;

    public virtual void DoSpawn()
    {
        SpawnAllEnemies();
    }

    public void Start()
    {
        // A spawnTime below 0.01 means Start schedules nothing, so only an explicit Trigger call
        // spawns.
        if (spawnTime >= 0.01f)
        {
            Trigger();
        }
    }

    public virtual void Trigger()
    {
        Invoke("DoSpawn", spawnTime);
    }
}
