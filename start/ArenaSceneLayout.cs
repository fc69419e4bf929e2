// The scene "SingleArena" as its scene file would set it up: the places where the defender party stands
// (SingleArenaGameManager.enemyPos, a serialized field the scene fills).
using System.Reflection;
using UnityEngine;

public class SingleArenaSceneLayout : MonoBehaviour
{
    void Awake()
    {
        SingleArenaGameManager manager = (SingleArenaGameManager)FindObjectOfType(typeof(SingleArenaGameManager));
        if (manager == null) return;
        var positions = new Transform[3];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = new GameObject("EnemyPosition" + i).transform;
            positions[i].position = new Vector3(10 + 2 * i, 0, 4);
        }
        typeof(SingleArenaGameManager).GetField("enemyPos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, positions);
    }
}
