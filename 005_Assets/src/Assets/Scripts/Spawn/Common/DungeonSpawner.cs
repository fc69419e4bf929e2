/*
 * Spawns dungeon enemies in waves at the child spawn points, and only the first wave can place
 * boss mobs. Setting EnemiesInfo turns the trigger collider on so the TriggerSpawner flow can
 * start. Initialize must run after EnemiesInfo is set, because it draws the wave count from those
 * settings. SpawnAllEnemies starts the DoSpawn coroutine, which adds each finished wave to
 * shouldSpawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class DungeonSpawner : TriggerSpawner
{
    public EnemySpawnPointSingle[] spawnPoints;
    
    DungeonEnemiesInfo enemiesInfo;
    int waveCount = 1;
    
    public DungeonEnemiesInfo EnemiesInfo
    {
        get { return enemiesInfo; }
        set {
            collider.enabled = true;
            enemiesInfo = value;
        }
    }
    
    public void Initialize()
    {
        // repeatN is floor(log base p of u), with u uniform in (0,1] and p the repeat probability,
        // so P(repeatN >= k) = p^k; for example p = 0.5 and u = 0.3 give 1.737, which truncates to
        // 1.
        var repeatN = (int)Mathf.Log(Random.Range(0.000001f, 1), enemiesInfo.baseWaveRepeatProbability);
        // Inverts the triangular numbers, so repeatN 0 gives 1 wave, 1 and 2 give 2 waves, and 3
        // to 5 give 3 waves; for repeatN 1, (sqrt(9) - 1) / 2 + 1 = 2.
        waveCount = (int)((Mathf.Sqrt(8*repeatN + 1) - 1)/2) + 1;
    }    

    public override void SpawnAllEnemies()
    {
        // With a negative delay TriggerSpawner never calls StartSpawn, so the death-observer
        // registration in EnemySpawner happens here instead.
        if (delay < 0)
            base.SpawnAllEnemies();
        
        StartCoroutine("DoSpawn");
    }

    public void UpdateSpawnPoints()
    {
        spawnPoints = GetComponentsInChildren<EnemySpawnPointSingle>();
    }
    
    System.Collections.IEnumerator DoSpawn()
    {
        yield return new WaitForSeconds(delay);
        
        for (var i = 0; i < waveCount; ++i)
        {
            var bigBossCount = 0;
            // The boss roll happens on every wave, but only the first wave uses it.
            var bigBossSpawn = Random.Range(0f, 1f) < enemiesInfo.bigMobsProbability;
            
            if (bigBossSpawn && i == 0)
            {
                bigBossCount = Random.Range(0f, 1f) < enemiesInfo.doubleBossProbability 
                    ? 2 
                    : 1;
            }
            
            var mobs = enemiesInfo.mobsPrefabs;
            var bigMobs = enemiesInfo.bigMobsPrefabs;
            
            // A wave with no mob prefabs is skipped without adding to shouldSpawn and without
            // waiting waveDelay.
            if (mobs == null || mobs.Length < 1)
                continue;
            
            if (bigMobs == null || bigMobs.Length < 1)
                bigBossCount = 0;

            for (var j = 0; j < spawnPoints.Length; ++j)
            {
                // Selection sampling: the chance is the remaining bosses over the remaining
                // points, so the last point is forced when a boss is left; with 4 points and 1
                // boss, each point ends up with a 1/4 chance.
                var createBigMob = (Random.Range(0, spawnPoints.Length - j) < bigBossCount);

                if (createBigMob)
                    bigBossCount--;             
                
                StartCoroutine(InstantiateEnemy(
                    createBigMob 
                        ? bigMobs[Random.Range(0, bigMobs.Length)]
                        : mobs[Random.Range(0,mobs.Length)],
                    spawnPoints[j].transform,
                    spawnPoints[j].gameObject
                ));

                // Starts one enemy coroutine per frame rather than all at once.
                yield return new WaitForEndOfFrame();
            }
            
            // Grows the death target by each wave, so AreAllDead only holds after every wave's
            // enemies die.
            shouldSpawn += spawnPoints.Length;
            yield return new WaitForSeconds(enemiesInfo.waveDelay);
        }
    }
}

/// <summary>
/// Serializable settings for a dungeon room: prefab pools, the pause between waves, and the
/// probabilities used above, each compared against Random.Range(0, 1).
/// </summary>
[System.Serializable]
public class DungeonEnemiesInfo
{
    public GameObject[] mobsPrefabs;
    public GameObject[] bigMobsPrefabs;
    public float waveDelay = 6f;
    public float bigMobsProbability = 0.1f;
    public float doubleBossProbability = 0.2f;
    public float baseWaveRepeatProbability = 0.5f;
}
