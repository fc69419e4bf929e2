/*
 * Trigger fires DoSpawn first after spawnTime seconds, then every repeatTime seconds.
 */
using UnityEngine;

public class EnemyTimeRepeatSpawner : EnemyTimeSpawner
{
    public float repeatTime;
    public bool shouldContinueSpawn = true;

    public override void DoSpawn()
    {
        // Clearing shouldContinueSpawn cancels further repeats, but this call still spawns one
        // last time.
        if (!shouldContinueSpawn)
        {
            CancelInvoke("DoSpawn");
        }
        SpawnAllEnemies();
    }

    public override void Trigger()
    {
        InvokeRepeating("DoSpawn", spawnTime, repeatTime);
    }
}
