/*
 * Repeatedly spawns a static trap at this object's position. After delayTime it rolls
 * spawnProbability and either spawns one trap lasting trapDuration or tries again after delayTime.
 * A spawned trap's destruction schedules the next attempt, so at most one trap from this spawner
 * exists at a time. Spawning stops once the mission ends.
 */
using UnityEngine;

public class StaticTrapSpawner : MonoBehaviour
{
    public GameObject prefab;

    public float delayTime = 15.0f;
    public float trapDuration = 10.0f;
    public float spawnProbability = 0.5f;
    
    private void Start()
    {
        Invoke("SpawnTrap", delayTime);
    }

    private void SpawnTrap()
    {
        if(InfoGameManager.current.LevelProgress.IsMisionEnded)
        {
            CancelInvoke("SpawnTrap");    
            return;
        }
        
        if(Random.Range(0.0f, 1.0f) < spawnProbability)
        {
            GameObject go = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            StaticTrap trap = go.GetComponent<StaticTrap>();
            trap.onTrapDestroy = OnTrapDestroy;
            trap.StartTrap(trapDuration);
        }
        else
        {
            Invoke("SpawnTrap", delayTime);
        }
    }

    void OnTrapDestroy()
    {
        Invoke("SpawnTrap", delayTime);
    }

}
