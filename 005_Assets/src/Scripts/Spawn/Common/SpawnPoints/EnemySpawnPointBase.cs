/*
 * Base for spawn points: a prefab list, a count of mobs per spawn, and an abstract choice of
 * prefab.
 */
using UnityEngine;

public abstract class EnemySpawnPointBase : MonoBehaviour
{
    public GameObject[] prefabs;
    public abstract GameObject GetPrefab();

    public int count = 1;
}
