/*
 * Gives every spawner on the long way the long-way enemy info and every spawner on the short way
 * the short-way info. Each spawner is initialized right after its assignment.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class DungeonSpawnerGenerator : EnemySpawner {
    public DungeonEnemiesInfo longWayEnemiesInfo;
    public DungeonEnemiesInfo shortWayEnemiesInfo;

    public void SetEnemiesInfoToSpawners(
        List<DungeonSpawner> longWaySpawners,
        List<DungeonSpawner> shortWaySpawners)
    {
        SetEnemiesInfoOnWay(longWaySpawners, longWayEnemiesInfo);
        SetEnemiesInfoOnWay(shortWaySpawners, shortWayEnemiesInfo);
    } 
    
    void SetEnemiesInfoOnWay(
        List<DungeonSpawner> spawners, 
        DungeonEnemiesInfo enemiesInfo)
    {
        foreach (var spawner in spawners)
        {
            // The info is assigned before Initialize, so the call sees the new value. An empty
            // list does nothing.
            spawner.EnemiesInfo = enemiesInfo;
            spawner.Initialize();   
        }   
    }
}
