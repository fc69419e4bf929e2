/*
 * Base class for timed hazards that damage heroes and enemies. Awake turns off every child
 * collider, so a trap stays harmless until a subclass calls TurnOnTrap, usually through Invoke by
 * name after a delay. Awake subscribes to the hero-initialized event and OnDestroy unsubscribes.
 * Damage always goes through the shared Trap unit and is scaled by TrapDamageMultiplier, which
 * depends on the trap level and the target's type. WaitForTimeOrUntilAllDeath gives subclasses a
 * lifetime wait that stops early once the mission ends.
 */
using Common.Utils;
using Obravel.Logger;
using UnityEngine;
using System.Collections;

public delegate void OnTrapDestroy();

public class BaseTrap : MonoBehaviour
{
    /// <summary>
    /// Caps one trap hit as a fraction of the unit's base hp; 0.2 limits a 1000 hp unit to 200 per
    /// hit.
    /// </summary>
    public const float MAX_DAMAGE_PER_SECOND = 0.2f;
    /// <summary>
    /// Used below as the polling interval, in seconds, of WaitForTimeOrUntilAllDeath.
    /// </summary>
    public const float MAX_DAMAGE = 0.3f;
    
    /// <summary>
    /// The subclasses shown raise this from OnDestroy, and the spawners set it to schedule their
    /// next spawn.
    /// </summary>
    public OnTrapDestroy onTrapDestroy;
    
    /// <summary>
    /// Set by subclasses in Start and passed to TrapDamageMultiplier.
    /// </summary>
    protected int level;
    
    private static BaseUnit trap;
    /// <summary>
    /// Created on first access and shared by every trap as the unit that applies damage. Unity's
    /// null check is also true after the object is destroyed, so a new one is made on the next
    /// access.
    /// </summary>
    public static BaseUnit Trap
    {
        get
        {
            if(trap == null)
            {
                trap = new GameObject("Trap").AddComponent<TrapUnit>();
            }
            
            return trap;
        }
    }
    
    /// <summary>
    /// Colliders start off so a newly placed trap deals no damage until TurnOnTrap runs.
    /// </summary>
    protected virtual void Awake()
    {
        InfoGameManager.onHeroInitialized += OnHeroInitialized;
        
        Collider[] cols =  GetComponentsInChildren<Collider>();
        foreach(Collider col in cols)
        {
            col.enabled = false;
        }
    }
    
    protected virtual void Start()
    {
    }
    
    /// <summary>
    /// Subclasses call this by name through Invoke, so renaming it silently breaks those calls.
    /// </summary>
    protected virtual void TurnOnTrap()
    {
        Collider[] cols =  GetComponentsInChildren<Collider>();
        foreach(Collider col in cols)
        {
            col.enabled = true;
        }
    }
    
    protected virtual void OnHeroInitialized(BaseUnit heroUnit)
    {
    }
    
    protected virtual void LevelUp(int currentLevel)
    {
    }
    
    protected virtual void OnDestroy()
    {
        InfoGameManager.onHeroInitialized -= OnHeroInitialized;
    }
    
    /// <summary>
    /// Ends after duration seconds or as soon as the mission has ended. It checks every 0.3 s, so
    /// the real wait can run up to 0.3 s past duration.
    /// </summary>
    protected IEnumerator WaitForTimeOrUntilAllDeath(float duration)
    {
        float startTime = Time.time;
        while(Time.time - startTime < duration)
        {
            if(InfoGameManager.current.LevelProgress.IsMisionEnded)
            {
                yield break;
            }
            yield return new WaitForSeconds(MAX_DAMAGE);
        }
    }

    [System.Obsolete("Need implemente load from storege")]
    public static float TrapDamageMultiplier(int level, BaseUnit unit)
    {
        // Levels of 41 and above fall through every branch and keep 1.0.
        float multiplier = 1.0f;
        
        if(unit.type == UnitType.Hero)
        {
            // Hero example: level 3 gives 0.125 + 2 * 0.025 = 0.175, so heroes take only a
            // fraction of base damage at low levels; levels 10 to 19 give exactly 1.0.
            if(level < 6)
                multiplier = (0.125f + (level - 1) * 0.025f);
            else if(level < 10)
                multiplier = (0.25f + (level - 6) * 0.05f);
            else if(level < 20)
                multiplier = (1.0f);
            else if(level < 23)
                multiplier = (2.25f + (level - 20) * 0.125f);
            else if(level < 27)
                multiplier = (2.55f + (level - 23) * 0.8f);
            else if(level < 29)
                multiplier = (5.75f + (level - 27) * 0.5f);
            else if(level < 41)
                multiplier = (6.75f + (level - 29) * 0.55f);

            
        }
        else
        {
            BaseEnemy enemy = null;
            // A unit that is neither a hero nor a BaseEnemy gets a neutral 1.0 and a warning.
            if(unit is BaseEnemy)
            {
                enemy = (BaseEnemy)unit;
            }
            else
            {
                Log.w("Cannot add multiplier for unit: " + unit.name);
                return 1.0f;
            }
            
            if (enemy.mobType.IsBoss())
            {
                // Boss example: level 10 gives 20 + 2 * 2.5 = 25.
                if (level < 8)
                    multiplier = (3.75f + (level - 1) * 2.1875f);
                else if (level < 12)
                    multiplier = (20f + (level - 8) * 2.5f);
                else if (level < 18)
                    multiplier = (33.75f);
                else if (level < 23)
                    multiplier = (40.5f + (level - 18) * 2.43f);
                else if (level < 29)
                    multiplier = (58.5f + (level - 23) * 6.0f);
                else if (level < 41)
                    multiplier = (97.5f + (level - 29) * 7.5f);
            }
            else
            {
                // Regular enemy example: level 24 gives 7.35 + 2 * 0.72 = 8.79.
                if (level < 5)
                    multiplier = (1.47f + (level - 1) * 0.27f);
                else if (level < 10)
                    multiplier = (3.45f + (level - 5) * 0.12f);
                else if (level < 18)
                    multiplier = (4.56f);
                else if (level < 22)
                    multiplier = (6.09f + (level - 18) * 0.33f);
                else if (level < 26)
                    multiplier = (7.35f + (level - 22) * 0.72f);
                else if (level < 28)
                    multiplier = (10.2f + (level - 26) * 0.8f);
                else if (level < 41)
                    multiplier = (12.9f + (level - 28) * 0.9f);
            }
        }

        return multiplier;
    }
}
