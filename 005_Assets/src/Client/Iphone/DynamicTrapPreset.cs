/*
 * Asset data for DynamicTrapSpawner: the prefab, routes of named points, the delay, the spawn
 * chance and how many traps one successful roll creates.
 */
using UnityEngine;

public class DynamicTrapPreset : ScriptableObject
{
    [System.Serializable]
    public class SpawnPoints
    {
        /// <summary>
        /// Names of spawner children, matched by GetPointsPreset.
        /// </summary>
        public string[] points;
    }

    public GameObject prefab;

    public SpawnPoints[] pointPresets;

    public float delayTime = 15.0f;
    public float spawnProbability = 0.5f;
    public int count = 1;
}
