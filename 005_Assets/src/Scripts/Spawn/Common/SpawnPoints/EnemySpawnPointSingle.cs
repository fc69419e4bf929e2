/*
 * Always returns the first prefab, so any further prefabs entries are never used.
 */
using UnityEngine;

public class EnemySpawnPointSingle : EnemySpawnPointBase
{
    public override GameObject GetPrefab()
    {
        return prefabs[0];
    }
}
