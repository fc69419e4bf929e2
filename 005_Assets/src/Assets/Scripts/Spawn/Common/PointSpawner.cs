/*
 * Spawns enemies at spawn points. When none are set, it takes the spawn points from its children.
 * SpawnAllEnemies starts the DoSpawn coroutine, which walks the points in order. At each point it
 * creates that point's count of prefabs, either at once or through coroutines, adds the count to
 * shouldSpawn and waits mobSpawnDelay before the next point. mobsParent holds the point being
 * spawned and is cleared after the last one. StopSpawn stops the walk.
 */
using System.Collections;
using UnityEngine;
using Common;
 
public class PointSpawner : TriggerSpawner 
{
    public EnemySpawnPointBase[] spawnPoints;
    public float mobSpawnDelay;
    public bool immediately = true;

    protected override void Awake()
    {
        base.Awake();

        // A zero delay becomes 0.1 seconds, so points are spread over time. A negative delay is
        // kept and skips the wait.
        if (mobSpawnDelay == 0.0f)
            mobSpawnDelay = 0.1f;     
    }

    public void UpdateSpawnPoints()
    {
        spawnPoints = GetComponentsInChildren<EnemySpawnPointBase>();
    }
    
    public override void SpawnAllEnemies()
    {
        // The base spawn runs only for a negative delay. In every case the point-based spawn
        // follows.
        if (delay < 0) {
            base.SpawnAllEnemies();
        }

        // The spawn points are refilled from children only when the array is empty.
        if (spawnPoints.Length == 0)
            UpdateSpawnPoints();

        StartCoroutine("DoSpawn");
    }

    protected IEnumerator DoSpawn()
    {
        var randOffset = Vector3.zero;

        foreach (var point in spawnPoints)
        {        
            var trans = point.transform;
            mobsParent = trans.gameObject;

            for (int i = 0; i < point.count; ++i)
            {
                var prefab = point.GetPrefab();

                var enemy = prefab.GetComponent<BaseEnemy>();
                // Every boss instance shows a 2-second notice with text looked up as
                // "General:Mob.<mobType>".
                if (enemy != null && enemy.IsBoss)
                {
                    UIManager.Instance.ShowNotification(Language.Get("General:Mob." + enemy.mobType), 2.0f);
                }

                // The second and later mobs of a point get a fresh offset of -1.5 to 1.5 on x and
                // z. y stays at the point's height.
                if (i > 0)
                {
                    randOffset.x = Random.Range(-1.5f, 1.5f);
                    randOffset.z = Random.Range(-1.5f, 1.5f);
                }
                
                if (immediately)
                {
                    InstantiateImmediately(prefab,
                        trans.position + randOffset,
                        trans.rotation,
                        point.gameObject);
                }
                else
                {
                    StartCoroutine(InstantiateEnemy(prefab,
                        trans.position + randOffset,
                        trans.rotation,
                        point.gameObject));
                }
            }
            
            // shouldSpawn grows by the point's full count. For example, points with counts 2 and 3
            // add 5.
            shouldSpawn += point.count;

            if (mobSpawnDelay > 0.0f)
            {
                yield return new WaitForSeconds(mobSpawnDelay);
            }
        }
        mobsParent = null;
    }
   
    public override void StopSpawn()
    {
        base.StopSpawn();
        // Stopping by name halts only the walk over points. InstantiateEnemy coroutines already
        // started through an IEnumerator keep running.
        StopCoroutine("DoSpawn");
    }
}
