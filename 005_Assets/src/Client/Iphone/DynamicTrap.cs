/*
 * A trap that moves in a loop through a list of points and hits any unit it touches.
 * DynamicTrapSpawner hands it the points and calls StartMove. Start reads the level, scales the
 * damage and begins DestroyAction. DestroyAction arms the trap after 2 s, disarms it after
 * duration, lets its effects fade and destroys it, and the destroy notifies the spawner.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class DynamicTrap : BaseTrap
{
    public LevelIncrease levelIncrease = new LevelIncrease();

    //config copies
    public float damagePerSecond = 50.0f;
    public float duration = 10.0f;
    public float speed = 1.0f;
    public float knockback = 1.0f;

    public List<ParticleSystem> effects = new List<ParticleSystem>();

    /// <summary>
    /// Filled by the spawner at runtime. It must not be empty, since NextPointMove takes the index
    /// modulo its count.
    /// </summary>
    [HideInInspector]
    public List<Transform> pointsPreset;

    private int currentPoint;

    protected override void Start()
    {
        level = InfoGameManager.current.details.GetLevel(Common.Types.MobType.DynamicTrap);
        LevelUp(level);

        StartCoroutine(DestroyAction(duration));
    }

    /// <summary>
    /// The trap is placed at startPoint, so its first target is the next point; with 4 points and
    /// start 3 it heads to index 0.
    /// </summary>
    public void StartMove(int startPoint)
    {
        currentPoint = startPoint;
        NextPointMove();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (onTrapDestroy != null)
        {
            onTrapDestroy();
        }
    }

    /// <summary>
    /// Adds the per-level increase once; level 5 with the default 1.0 turns 50 into 55.
    /// </summary>
    protected override void LevelUp(int currentLevel)
    {
        damagePerSecond += levelIncrease.damagePerSecond * currentLevel;
    }

    void GoToPoint(Transform point)
    {
        // oncomplete names NextPointMove, so each finished leg starts the next one and the loop
        // runs until iTween.Stop.
        iTween.MoveTo(gameObject, 
            iTween.Hash("position", point.position,
                            "speed", speed,
                            "space", Space.World,
                            "easetype", iTween.EaseType.linear,
                            "oncomplete", "NextPointMove"));
    }

    private void NextPointMove()
    {
        ++currentPoint;
        GoToPoint(pointsPreset[currentPoint % pointsPreset.Count]);
    }

    /// <summary>
    /// Damage lands once per entry, not per second, and is capped at 20% of base hp. Example: with
    /// damagePerSecond 50, a 1000 hp hero at level 12 takes min(200, 50 * 1.0) = 50.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        BaseUnit unit = other.GetComponent<BaseUnit>();
        if(unit != null)
        {
            float damage = Mathf.Min(unit.BaseStats.hp * MAX_DAMAGE_PER_SECOND, damagePerSecond * BaseTrap.TrapDamageMultiplier(level, unit));
            BaseTrap.Trap.ApplyDamageOnUnit(unit, damage, knockback, unit.transform.position - transform.position);
        }
    }

    protected IEnumerator DestroyAction(float delay)
    {
        float startEffectDelay = 2;
        // TurnOnTrap enables the colliders that Awake switched off, so the trap is harmless for
        // its first 2 s.
        Invoke("TurnOnTrap", startEffectDelay);
        
        yield return StartCoroutine(WaitForTimeOrUntilAllDeath(delay + startEffectDelay));
        
        iTween.Stop(gameObject);
        collider.enabled = false;
        StopCoroutine("OnPointAchieve");

        foreach(ParticleSystem effect in effects)
        {
            effect.enableEmission = false;
        }

        // Gives particles that were already emitted time to finish before the object goes away;
        // the wait ends early once the mission is over.
        yield return StartCoroutine(WaitForTimeOrUntilAllDeath(10.0f));

        Destroy(gameObject);
    }

    [System.Serializable]
    public class LevelIncrease
    {
        public float damagePerSecond = 1.0f;

    }
}
