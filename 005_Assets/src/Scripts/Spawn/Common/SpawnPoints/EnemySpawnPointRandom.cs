/*
 * Picks any prefab with equal chance. The integer Random.Range excludes prefabs.Length.
 */
using UnityEngine;

public class EnemySpawnPointRandom : EnemySpawnPointBase
{
    public override GameObject GetPrefab()
    {
        return prefabs[Random.Range(0, prefabs.Length)];
    }
}
