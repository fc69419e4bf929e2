using System;
using UnityEngine;

/// <summary>A set of waves a WaveEnemySpawner may run, for heroes of minLevel..maxLevel.</summary>
[Serializable]
public class WavePreset
{
    public int minLevel;
    public int maxLevel;
    public Wave[] waves;
}

/// <summary>One wave: which enemies, from which spawn points (child names of the spawner), and the pauses.</summary>
[Serializable]
public class Wave
{
    /// <summary>The highest priority an EnemyInfo may have (higher priorities spawn first).</summary>
    public static int maxPriority = 3;

    [Serializable]
    public class EnemyInfo
    {
        public GameObject prefab;
        public int count;
        public int priority;
        [HideInInspector]
        public int spawnedCount;
    }

    public string name;
    public EnemyInfo[] enemiesInfo;
    public string[] spawnPoints;
    public SpawnType spawnType;
    public float mobRespawnTime;
    public float pointRespawnTime;
    public float waveRespawnTime;
}
