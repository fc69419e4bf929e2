/*
 * An exploding destructible object. When crashed it plays its bang animation, sound and particles,
 * and it drops no loot. The bang clip's ApplyDamage event hurts every hero and enemy within
 * bangRange. The level is read and the damage raised when the hero is initialized, so that event
 * must fire before the bang for the scaling to apply.
 */
using UnityEngine;

using Common.Types;
using System.Collections.Generic;

public class InteractionTrap : DestructableObject
{
    public LevelIncrease levelIncrease = new LevelIncrease();

    public float bangRange = 3.0f;
    public float bangDamage = 50.0f;
    public float bangKnockback = 1.0f;

    public List<ParticleSystem> effects = new List<ParticleSystem>(); 
    private int level;

    public virtual void Awake()
    {
        // Routes animation events to OnAnimationEvent; a child BaseUnitAnimationRunner is
        // required.
        GetComponentInChildren<BaseUnitAnimationRunner>().onAnimationEvent = OnAnimationEvent;
        InfoGameManager.onHeroInitialized += OnHeroInitialized;
    }

    void OnHeroInitialized(BaseUnit heroUnit)
    {
        // Each call adds the increase to the current bangDamage again, so the value grows on every
        // hero initialization.
        level = InfoGameManager.current.details.GetLevel(MobType.InteractionTrap);
        LevelUp(level);
    }

    private void LevelUp(int currentLevel)
    {
        bangDamage += levelIncrease.damage * currentLevel;
    }

    void OnDestroy()
    {
        InfoGameManager.onHeroInitialized -= OnHeroInitialized;
    }

    /// <summary>
    /// Empty override, so destroying this object yields no loot.
    /// </summary>
    public override void GenerateLoot()
    {
    }

    public override void CrashObject()
    {
        
        Animation[] anims = gameObject.GetComponentsInChildren<Animation>();
        foreach(Animation anim in anims)
        {
            anim.Play("bang");
        }
        base.CrashObject();

        GetComponent<SoundEffects>().OnSoundEvent("BarrelCrash");
        
        foreach(ParticleSystem effect in effects)
        {
            effect.Play();
        }
    }
    
    /// <summary>
    /// The damage timing follows the clip's ApplyDamage event, not the moment of the crash.
    /// </summary>
    public void OnAnimationEvent(string eventName)
    {
        if (eventName.Equals("ApplyDamage"))
        {
            foreach(BaseUnit hero in UnitCollection.GeHeroes())
            {
                // The comparison is strict, so a unit exactly at bangRange is missed.
                if (Vector3.Distance(hero.transform.position, transform.position) < bangRange)
                {
                    // Hero example at level 4 with bangDamage 54: 54 * 0.2 = 10.8, below the 30%
                    // hp cap.
                    float damage = Mathf.Min(hero.BaseStats.hp * 0.3f, bangDamage * BaseTrap.TrapDamageMultiplier(level,hero));
                    BaseTrap.Trap.ApplyDamageOnUnit(hero, damage, bangKnockback, hero.transform.position - transform.position);
                }
            }

            foreach (BaseUnit enemy in UnitCollection.GeEnemies())
            {
                if (Vector3.Distance(enemy.transform.position, transform.position) < bangRange)
                {
                    // Enemy example at level 4 with bangDamage 54: 54 * 2.28 = 123.12, cut to 90
                    // for a 300 hp enemy by the 30% cap.
                    float damage = Mathf.Min(enemy.BaseStats.hp * 0.3f, bangDamage * BaseTrap.TrapDamageMultiplier(level, enemy));
                    BaseTrap.Trap.ApplyDamageOnUnit(enemy, damage, bangKnockback, enemy.transform.position - transform.position);
                }
            }
        }
    }

    [System.Serializable]
    public class LevelIncrease
    {
        public float damage = 1.0f;
    }
}
