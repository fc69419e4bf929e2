/*
 * Spawns dynamic traps on a repeating timer that starts either at Start or when a Hero first
 * enters this trigger. Each attempt rolls spawnProbability. A failed roll reschedules after
 * delayTime. A successful roll spawns count traps and leaves rescheduling to a trap's destruction
 * callback. Routes are resolved from the names of child transforms.
 */
using System.Collections.Generic;

using UnityEngine;

public class DynamicTrapSpawner : MonoBehaviour
{
    public DynamicTrapPreset trapPreset;
    public bool spawnOnStart = false;

    /// <summary>
    /// Serialized, so setting it to true in advance keeps the hero trigger from ever starting
    /// spawns.
    /// </summary>
    [SerializeField]
    private bool triggered = false;
    private Dictionary<string, Transform> spawnPoints = new Dictionary<string, Transform>();

    private void Start()
    {
        // Child names become keys, so they must be unique; Dictionary.Add throws on a duplicate.
        for (int i = 0; i < transform.childCount; ++i)
        {
            spawnPoints.Add(transform.GetChild(i).name, transform.GetChild(i));
        }

        if(spawnOnStart)
        {
            // With automatic start the trigger is disabled, so a hero entering cannot start a
            // second schedule.
            collider.enabled = false;
            CancelInvoke("SpawnTrap");
            Invoke("SpawnTrap", trapPreset.delayTime);
        }
    }

    public void StartSpawn()
    {
        // Cancelling first keeps at most one pending spawn.
        CancelInvoke("SpawnTrap");
        Invoke("SpawnTrap", trapPreset.delayTime);
    }

    private List<Transform> GetPointsPreset()
    {
        List<Transform> points = new List<Transform>();

        // Picks a route at random. Names with no matching child are skipped, so at least one must
        // match or the spawn below has no point to use.
        string[] strings = trapPreset.pointPresets[Random.Range(0, trapPreset.pointPresets.Length)].points;

        for (int j = 0; j < strings.Length; j++)
        {
            if (spawnPoints.ContainsKey(strings[j]))
            {
                points.Add(spawnPoints[strings[j]]);
            }
        }
        return points;
    }

    private void SpawnTrap()
    {
        if(InfoGameManager.current.LevelProgress.IsMisionEnded)
        {
            CancelInvoke("SpawnTrap");    
            return;
        }

        // With the default 0.5, about every other attempt spawns.
        if (Random.Range(0.0f, 1.0f) < trapPreset.spawnProbability)
        {
            // Each trap gets its own random route and start point. No timer is set here; the next
            // attempt comes from OnTrapDestroy.
            for (int i = 0; i < trapPreset.count; ++i)
            {
                List<Transform> pointsPreset = GetPointsPreset();
                int startPoint = Random.Range(0, pointsPreset.Count);

                GameObject go = Instantiate(trapPreset.prefab, pointsPreset[startPoint].position, Quaternion.identity) as GameObject;
                go.transform.parent = transform;
                DynamicTrap trap = go.GetComponent<DynamicTrap>();
                trap.onTrapDestroy = OnTrapDestroy;
                trap.pointsPreset = pointsPreset;
                trap.StartMove(startPoint);
            }
        }
        else
        {
            CancelInvoke("SpawnTrap");
            Invoke("SpawnTrap", trapPreset.delayTime);
        }
    }

    void OnTrapDestroy()
    {
        // With several traps, each destruction restarts the delay, so the next attempt comes
        // delayTime after the last trap is destroyed.
        CancelInvoke("SpawnTrap");
        Invoke("SpawnTrap", trapPreset.delayTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Hero>() == null || triggered)
        {
            return;
        }
        triggered = true;
        this.StartSpawn();
    }
}
