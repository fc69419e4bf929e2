/*
 * A trap that stays in place and damages units inside its trigger at a fixed interval. StartTrap
 * runs DestroyAction: colliders switch on after startEffectDelay and stay on for the given
 * duration. Then the colliders turn off, effects stop emitting, and after endEffectDelay the
 * object is destroyed, which raises onTrapDestroy for the spawner.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class StaticTrap : BaseTrap
{
    public LevelIncrease levelIncrease = new LevelIncrease();
    
    //config copies
    public float damagePerSecond = 50.0f;
    public float minTimeForDamage = 0.1f;
    public float damagePauseTime = 1.0f;
    public float startEffectDelay = 2;
    public float endEffectDelay = 3;
    
    public List<ParticleSystem> effects = new List<ParticleSystem>();

    /// <summary>
    /// Holds, for each object instance ID, the next time damage is allowed. Entries stay after the
    /// unit leaves and are reset when it enters again.
    /// </summary>
    protected Dictionary<int, float> cooldowns = new Dictionary<int, float>();

    protected override void Start()
    {
        // In dungeons the level comes from the dungeon mob level instead of the per-type details.
        level = AccountState.isDungeon ? LevelDungeonGameManager.MobLevel : InfoGameManager.current.details.GetLevel(Common.Types.MobType.StaticTrap);
        LevelUp(level);
    }

    public virtual void StartTrap(float duration)
    {
        StartCoroutine(DestroyAction(duration));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(onTrapDestroy != null)
        {
            onTrapDestroy();
        }
    }

    protected override void LevelUp(int currentLevel)
    {
        damagePerSecond += levelIncrease.damagePerSecond * currentLevel;
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<BaseUnit>() != null)
        {
            int id = other.gameObject.GetInstanceID();
            // The first hit waits minTimeForDamage after entry, so a pass lasting under 0.1 s
            // deals nothing.
            cooldowns[id] = Time.time + minTimeForDamage;
        }
    }

    protected virtual void OnTriggerStay(Collider other)
    {
        BaseUnit unit = other.gameObject.GetComponent<BaseUnit>();

        int id = other.gameObject.GetInstanceID();

        // Units that never raised OnTriggerEnter have no entry and are ignored. Example with
        // defaults: a unit entering at 5.0 is first hit at the first stay after 5.1, and the next
        // hit comes at least 1 s after that.
        if (unit != null && cooldowns.ContainsKey(id) && unit.Hp >= 0 && Time.time - cooldowns[id] > 0.0f)
        {
            // Each hit is capped at 20% of base hp.
            float damage = Mathf.Min(unit.BaseStats.hp * MAX_DAMAGE_PER_SECOND, damagePerSecond * BaseTrap.TrapDamageMultiplier(level, unit));
            BaseTrap.Trap.ApplyDamageOnUnit(unit, damage, 1.0f, unit.transform.position - transform.position);
            cooldowns[id] = Time.time + damagePauseTime;
        }
    }

    protected IEnumerator DestroyAction(float delay)
    {
        Invoke("TurnOnTrap", startEffectDelay);
        // The wait includes the start delay, so the colliders stay on for about delay seconds
        // after arming.
        yield return StartCoroutine(WaitForTimeOrUntilAllDeath(delay + startEffectDelay));
        
        // Every child collider goes off, not only the root's.
        foreach(var col in GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }

        foreach (var effect in effects)
        {
            effect.enableEmission = false;
        }

        yield return StartCoroutine(WaitForTimeOrUntilAllDeath(endEffectDelay));

        Destroy(gameObject);
    }

    [System.Serializable]
    public class LevelIncrease
    {
        public float damagePerSecond = 1.0f;
    }
}
