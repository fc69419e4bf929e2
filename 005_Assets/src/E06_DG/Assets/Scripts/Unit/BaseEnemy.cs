/*
 * Turns a base unit into an enemy by adding behavior to its state machine during Awake, after
 * base.Awake has run. On death it drops loot, plays blood, shows an experience popup and starts
 * DecayEffect. While running, speed grows with distance to the target. While idle, it searches for
 * a target, and an extra spawn state chases the nearest positive unit until it leaves the mob
 * mesh. Start creates a health bar that follows enable and disable and is refreshed on damage.
 * Death ends in the virtual Destroy.
 */
using System;
using System.Collections;
using Common;
using Common.Types;
using Common.Utils;
using Obravel.Extentions.Unity3d.Utils;
using Obravel.Logger;
using Obravel.Common;
using Obravel.Common.Unity3d;
using Common.Helpers;
using UnityEngine;
using FiniteStateMachineList;
using AssemblyCSharp;

using System.Collections.Generic;
using System.Linq;
public class BaseEnemy : BaseUnit
{
    /// <summary>
    /// Passed as the delay to DecayEffect on death; it is static, so changing it affects every
    /// enemy.
    /// </summary>
    public static float TIME_DELAY_AFTER_DEATH = 10.0f;
    private const float MAX_TIME_IN_SPAWN_STATE = 1.0f;
    /// <summary>
    /// When true, Start creates no health bar for any enemy.
    /// </summary>
    public static bool movieMode = false;
    public MobType mobType;
    [HideInInspector] public UISlider hudHealthBar;
    public GameObject hudHealthBarPrefab;
    public Transform hudPivot;

    /// <summary>
    /// Distance to the target beyond which the run speed starts to rise above defaultUnitSpeed.
    /// </summary>
    public float speedAccelDistance = 10.0f;
    public float maxUnitSpeed = 8.0f;
    public ParticleSystem _decayEffect;
    public ParticleSystem _bloodEffect;
    public ParticleSystem _gotHitBloodEffect;
    public LootGenerator lootGenerator;
    [HideInInspector]
    public float delayBeforeDeath = 0f;
    /// <summary>
    /// Recorded on entry to the spawn-run state.
    /// </summary>
    private float startSpawnTime = 0f;


    #region Monobehaviour Methods
    protected override void Awake()
    {
        // Pilon units keep their type; all others become Enemy before base.Awake runs.
        if (type != UnitType.Pilon)
        {
            type = UnitType.Enemy;
        }
        base.Awake();
        if (!AccountState.isTutorial)
        {
            // Outside the tutorial the range is unlimited, so FindTargetAction accepts a target at
            // any distance.
            visibleRange = float.MaxValue;
        }

        if (AccountState.isInfinityTower || AccountState.isDarkTower)
        {
            if (_decayEffect == null)
            {
                // In tower modes an enemy with no decay effect assigned falls back to one loaded
                // from Resources.
                GameObject mobDeathPart = (GameObject)Resources.Load("MobDeathParts");
                _decayEffect = mobDeathPart.GetComponent<ParticleSystem>();
            }
        }

        // Coroutines and invokes are stopped first, so only the decay started at the end of this
        // action keeps running; the OnEnemyDeath notification follows as a second entry action.
        stateMachine.GetStateByName(StateId.Death).AddEntryActions(
            new DelegateAction(()=>
             {
                StopAllCoroutines();
                CancelInvoke();
                GenerateLoot();
                _bloodEffect.Play();
                if (hudHealthBar != null)
                    Destroy(hudHealthBar.transform.parent.gameObject);

                if (AccountState.isSinglePlayer && !AccountState.isTutorial)
                    ShowExpHud(FinishLevelHelper.GetExpForMob(GetCurrentStats.Health, this.level, (byte)AccountState.CurrentHeroLevel));

                StartCoroutine("DecayEffect", TIME_DELAY_AFTER_DEATH);
             }), PostNotificationAction(DelegateNotificationCenter.NotificationID.OnEnemyDeath)
            );
        State runState = stateMachine.GetStateByName(StateId.Run);
        State idleState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
                
        runState.AddCurrentActions(
            new DelegateAction(()=>
                {
                    float speed = defaultUnitSpeed;
                    if (HasTarget())
                    {
                        float distance = Vector3.Distance(transform.position, TargetEnemy.transform.position);
                        distance -= speedAccelDistance;
                        if (distance > 0f)
                        {
                            // Example: defaultUnitSpeed 4, speedAccelDistance 10, target 15 away
                            // gives excess 5, so 0.1*25+4 = 6.5. At 20 away it gives 14, which the
                            // clamp cuts to maxUnitSpeed 8.
                            speed = 0.1f * distance * distance + defaultUnitSpeed;
                        }
                    }
                    navMeshAgent.speed = Mathf.Clamp(speed, defaultUnitSpeed, maxUnitSpeed);
                })
            );

        idleState.AddCurrentActions(FindTargetAction());
        
        stateMachine.GetStateByName(StateId.GotHit).AddEntryActions(
            new DelegateAction(() =>
            {
                // The hit effect is optional, unlike _bloodEffect, which the death action plays
                // without a null check.
                if(_gotHitBloodEffect != null)
                    _gotHitBloodEffect.Play();
            })
        );

        //runFromMobMesh transition
        State runFromMobMeshState = State.WithName(StateId.Spawn, EventID.OnExitFromMobMesh, EventID.OnDeath).AddEntryActions(
            new DelegateAction(()=>
            {
                // On entry the enemy targets the nearest positive unit and records the time; while
                // in the state it keeps moving toward that target.
                float retDist;
                ChangeTargetOn(UnitCollection.GetShortDistanceToPositiveUnit(this.transform.position, out retDist));
                startSpawnTime = Obravel.Common.CustomDate.Now;
            }),
            PlayRunAnimationAction()
            ).AddCurrentActions(MoveToTargetAction());

        // OnSpawnAtMobNavMesh enters the spawn-run state, and OnExitFromMobMesh moves the enemy to
        // idle, where FindTargetAction takes over.
        Transition spawnRunTransition = TransitionEvent.ToState(runFromMobMeshState, TransitionID.runFromMobMesh).OnEvents(EventID.OnSpawnAtMobNavMesh);
        Transition spawnExitTransition = TransitionEvent.ToState(idleState, TransitionID.idleAfterExitFromMobMesh).OnEvents(EventID.OnExitFromMobMesh);
        stateMachine.AddEventTransitions(spawnRunTransition, spawnExitTransition);
        stateMachine.AddStates(runFromMobMeshState);
    }

    private void ShowExpHud(int exp)
    {
        // The text is placed 1.5 units above the enemy and removed after 1.5 seconds.
        GameObject hud = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText", typeof(GameObject)) as GameObject);
        UIFollowTarget flTar = hud.AddComponent<UIFollowTarget>();
        
        flTar.position = transform.position + new Vector3(0f,1.5f,0f);
        flTar.layer = gameObject.layer;

        HUDText hudText = hud.GetComponent<HUDText>();
        hudText.Add(string.Format("{0} {1}", exp, Language.Get("Hero:Labels.Exp")), Color.white, 0);

        Destroy(hud,1.5f);
    }

    //Check for the closest Player to attack
    protected DelegateAction FindTargetAction()
    {
        // Does nothing while a target is held; otherwise it takes the nearest positive unit, but
        // only if it is closer than visibleRange.
        return new DelegateAction(()=>
                {
                    if (!HasTarget())
                    {
                        float dist;
                        BaseUnit unit = UnitCollection.GetShortDistanceToPositiveUnit(this.transform.position, out dist);
                        if (dist < visibleRange)
                        {
                            ChangeTargetOn(unit);
                        }
                    }
                });
            
    }
    public override StateAction MoveToTargetAction()
    {
        // Sets the destination again on each call, so the path follows a moving target; a failure
        // or missing target is only logged.
        return new DelegateAction(() =>
        {
            if (TargetEnemy != null)
            {
                if (!navMeshAgent.SetDestination(TargetEnemy.transform.position))
                {
                    Obravel.Logger.Log.e("MoveToTargetAction Can't move top target {0} {1}", TargetEnemy.name, name);
                }
            }
            else
            {
                Obravel.Logger.Log.e("MoveToTargetAction Not target ");
            }
         });
    }

    public bool IsBoss
    {
        get{ return mobType.IsBoss();}
    }
    public bool IsRaidBoss
    {
        // Also true for bosses, not only raid bosses.
        get{ return mobType.IsBoss() || mobType.IsRaidBoss();}
    }
    public bool IsPowerfullMob
    {
        get
        {
            switch (mobType)
            {
                case MobType.Scorpion:
                case MobType.Golem:
                case MobType.TreeWalker:
                case MobType.Ogre:
                case MobType.OgreKiller:
                case MobType.Rhino:
                    return true;
                default:
                    {
                        return false;
                    }

            }
        }
    }
    protected override void Start()
    {
        base.Start();
       
        // Tutorial enemies never get a health bar.
        if (AccountState.isTutorial)
        {
            return;
        }

        if (!movieMode && hudHealthBarPrefab != null)
        {
            GameObject hud = NGUITools.AddChild(hudPivot.gameObject, hudHealthBarPrefab);
            hudHealthBar = hud.GetComponentInChildren<UISlider>();
        }
    }

    void OnEnable()
    {
        // Keeps the bar's visibility in step with the enemy's active state.
        if (hudHealthBar != null)
            hudHealthBar.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        if(hudHealthBar != null)
            hudHealthBar.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// enemy destroy corutin.
    /// </summary>
    /// <param name="delay">Delay.</param>
    protected IEnumerator DecayEffect(float delay)
    {
        // The shadow is hidden as soon as the decay begins.
        Transform shadowTran = transform.FindChild("shadow_plane");
        GameObject shadowObject = null;
        if (shadowTran != null)
        {
            shadowObject = shadowTran.gameObject;
        }
        if (shadowObject != null)
            shadowObject.SetActive(false);
        this.delayBeforeDeath = delay;

        // With 15 or more enemies alive, the sound, delay and decay effect are skipped and the
        // enemy is destroyed at once; with 14 it waits delayBeforeDeath plus 1.2 seconds.
        if (UnitCollection.GetUnitByType(UnitType.Enemy).Count < 15)
        {
            float startTime = Time.time;
            if (soundEffects != null)
            {
                soundEffects.PlaySFX("DisappearSFX");
            }

            // Polls every 0.1 seconds instead of one long wait, so a change to delayBeforeDeath
            // during the wait shortens or extends it.
            while (Time.time - startTime <= delayBeforeDeath)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (_decayEffect != null)
            {
                _decayEffect.Play();
            }
            yield return new WaitForSeconds(1.2f);
        }
        Destroy();
        yield break;
    }

    /// <summary>
    /// Virtual so subclasses can replace the final removal that DecayEffect triggers.
    /// </summary>
    protected virtual void Destroy()
    {
        Destroy(gameObject);
    }

    protected override void OnDamage()
    {
        base.OnDamage();
        UpdateHealBar();
    }

    protected void UpdateHealBar()
    {
        if (hudHealthBar != null)
        {
            // Example: Hp 50 of base 200 gives 0.25; a base hp of zero gives 0 instead of dividing
            // by zero.
            hudHealthBar.sliderValue = Math.Abs(BaseStats.hp) < float.Epsilon ? 0.0f : Mathf.Clamp01(this.Hp / BaseStats.hp);
        }
    }
    #endregion

    public  Vector3 TraceToPoint(Vector3 destination)
    {
        NavMeshHit hit = new NavMeshHit();
        // A blocked nav mesh ray shortens the destination to the hit point; otherwise the
        // destination is returned unchanged.
        bool out_of_range = navMeshAgent.Raycast(destination, out hit);
        if (out_of_range)
        {
             destination =  hit.position;
        }
     
        Debug.DrawLine(this.transform.position, destination, Color.cyan, /*frame_duration*/2.0f);
        return destination;
    }

    protected override UnitStats GetStats
    {
        // Stats come from a cache keyed by mob type and level, not from fields on this object.
        get{ return EnemyStatsCache.GetStats(mobType, level);}
    }

    public void GenerateLoot()
    {
        // Tower modes and the Tutorial scene drop no loot; elsewhere the assigned generator is
        // used, or else base loot unless the object is tagged Hero.
        if (AccountState.isInfinityTower || Application.loadedLevelName.Equals("Tutorial") || AccountState.isDarkTower)
        {
            return;//no loot on inifinity tower or Tutorial or darkTower
        }
        if (lootGenerator != null)
        {
            lootGenerator.GenerateLoot();
        }
        else if(gameObject.tag != "Hero") 
        {
            LootGenerator.BaseLootGeneration(transform.position);//generate base loot for non heroes
        }
    }

    protected override bool SetClosestUnitInRange(StateDataID key)
    {
        // Reports only whether the current target is within attackRange; it never picks a new
        // target.
        if (HasTarget())
        {
            return Vector3.Distance(transform.position, TargetEnemy.transform.position) < attackRange;
        }
        return false;
    }
}
