/*
 * Starts spawning at Start when a hero exists and there is no collider, on hero initialization
 * when there is no collider, or when a Hero enters the trigger. StartSpawn registers the death
 * observer and then schedules SpawnAllEnemies by name after delay, repeating every repeatPeriod if
 * that is positive. A negative delay disables this scheduling, and subclasses then start spawning
 * themselves.
 */
using UnityEngine;

/// <summary>
///     Spawns enemies on trigger enter
/// </summary>
public class TriggerSpawner : EnemySpawner
{
    public float delay = 0.0f;            // delay before spawn
    public float repeatPeriod;             // if repeatPeriod>0, then enemies will be spawned again in repeatPeriod seconds
    public bool once = false;           // if true, then enemies will be spawned only once
    /// <summary>
    /// Set on the first Hero entry; together with once it blocks later entries.
    /// </summary>
    bool triggered;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        if (AccountState.CurrentHero != null && collider == null)
        {
            StartDelayedSpawn();
        }
        else
        {
            // Waits for the hero if none exists yet; OnDestroy removes this handler.
            InfoGameManager.onHeroInitialized += OnHeroInitialized;
        }
    }

    void OnHeroInitialized(BaseUnit heroUnit)
    {
        if (collider == null)
        {
            StartDelayedSpawn();
        }
    }

    public override void StopSpawn()
    {
        base.StopSpawn();
        CancelInvoke("SpawnAllEnemies");
    }

    public virtual void StartSpawn()
    {
        // Calls EnemySpawner's registration directly, while the subclass override runs later
        // through Invoke.
        base.SpawnAllEnemies();

        if (repeatPeriod > 0f)
        {
            // Cancelling first keeps repeated triggers from stacking several repeating schedules.
            CancelInvoke("SpawnAllEnemies");
            InvokeRepeating("SpawnAllEnemies", delay, repeatPeriod);
        }
        else
            Invoke("SpawnAllEnemies", delay);        
    }

    void StartDelayedSpawn()
    {
        if (delay < 0)
        {
            return;
        }

        StartSpawn();
    }

    public void OnTriggerEnter(Collider other)
    {    
        // Only colliders that carry a Hero component start spawning.
        if ((triggered && once) || other.gameObject.GetComponent<Hero>() == null)
            return;

        triggered = true;

        StartDelayedSpawn();
    }

    void OnDestroy()
    {
        InfoGameManager.onHeroInitialized -= OnHeroInitialized;
    }
}
