/*
 * A Unity component that runs one combat unit. Awake collects its components, applies level-1
 * stats and builds a state machine of idle, run, attack, got-hit, special, death, forced-move,
 * hold and full-idle states, linked by conditions and pushed events. Update runs the current
 * state's actions each frame and regenerates health and mana. Animation events start attacks,
 * which go through DamageUnit into the target's ApplyDamage; that either pushes OnDeath or lets
 * ProcessGotHit push OnGotHit. Event pushers and state actions share data through the machine's
 * StateDataID slots, such as the knockback amount, the forced and hold positions and the current
 * special.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Types;
using CodeStage.AntiCheat.ObscuredTypes;
using FiniteStateMachineList;
using UnityEngine;
using Obravel.Logger;

/// <summary>
/// Awake registers the unit in UnitCollection under its type only after Check passes, so a unit
/// that fails Check is deactivated and never added.
/// </summary>
public class BaseUnit : MonoBehaviour
{
    [HideInInspector]
    public NavMeshAgent navMeshAgent;
    [HideInInspector]
    public StateMachine stateMachine;
    public BaseUnitAnimationRunner animationRunner;

    /// <summary>
    /// Set to the aggressor on every ApplyDamage call that gets past the god-mode and dead checks,
    /// before health is reduced. DamageFromUnit exposes it read-only. Suicide does not change it.
    /// </summary>
    private BaseUnit _lastDamage;
    public BaseUnit DamageFromUnit
    {
        get
        {
            return _lastDamage;
        }
    }


    /// <summary>
    /// Timed buffs added through AddBuff; inventory buffs never enter this list. They are summed
    /// into FinalStats but not into BaseStats, and DamageUnit asks each one for its ApplyOnAttack
    /// or ApplyOnDefence bonus.
    /// </summary>
    List<Buff> _activeBuffs = new List<Buff>();
    public List<Buff> ActiveBuffs
    {
        get
        {
            return _activeBuffs;
        }
    }


    /// <summary>
    /// A single slot. A new InventoryBuff replaces the previous one instead of stacking. It is
    /// counted in both BaseStats and FinalStats, and RemoveBuff does not clear it.
    /// </summary>
    private Buff _inventoryBuffs;
    public Buff InventoryBuffs
    {
        get
        {
            return _inventoryBuffs;
        }
        private set
        {
            _inventoryBuffs = value;
        }
    }

    /// <summary>
    /// OnAddBuff fires after both stat caches are recalculated. OnRemoveBuff fires before the buff
    /// leaves ActiveBuffs, so handlers still see it in the list.
    /// </summary>
    public Action<Buff> OnAddBuff;
    public Action<Buff> OnRemoveBuff;

    /// <summary>
    /// Besides gating log output, this also enables the range gizmo and is passed to the state
    /// machine through SetLogData.
    /// </summary>
    public bool enableLogging = true;

    protected AudioSource _audioSource;
    public float deathKnockbackDistance = 2.5f;
    /// <summary>
    /// ProcessGotHit divides incoming knock power by this value. Check rejects values below 1 and
    /// deactivates the unit.
    /// </summary>
    public float knockBackResistance = 1f;

    /// <summary>
    /// If more seconds than this pass between two StartAttack calls, the combo restarts from attack
    /// animation 1.
    /// </summary>
    public float attackComboCooldown = 2f;

    protected bool allowChangeAbilityDirection;

    /// <summary>
    /// Holds the NavMeshAgent speed as it was read in Awake.
    /// </summary>
    [HideInInspector]
    public float defaultUnitSpeed;

    /// <summary>
    /// Set through ChangeTargetOn or directly by IdleToAttackCondition. HasTarget resets it to null
    /// once the target is destroyed or dead.
    /// </summary>
    [SerializeField]
    private BaseUnit _targetEnemy;
    public BaseUnit TargetEnemy
    {
        get
        {
            return _targetEnemy;
        }
        private set
        {
            _targetEnemy = value;
        }
    }
    /// <summary>
    /// Distance at which idle switches to run toward the target. It is also the radius used by
    /// CheckDistance and by the gizmo sphere.
    /// </summary>
    public float visibleRange = 4.0f;

    public GameObject knockForwardDustPrefab;

    /// <summary>
    /// Reach used by Single and Splash attacks and by IdleToAttackCondition when it picks a target.
    /// </summary>
    public ObscuredFloat attackRange = 2f;
    /// <summary>
    /// Half-width of the hit cone in degrees. InAttackSector accepts positions up to this angle on
    /// either side of forward, so 80 gives a 160-degree cone.
    /// </summary>
    public float attackAngle = 80;
    public DamageType damageType = DamageType.Splash;
    /// <summary>
    /// JumpToTarget subtracts this radius, together with the target's own bounds, so a jump stops
    /// at contact instead of at the target's centre.
    /// </summary>
    public float bounds = 0.5f;
    /// <summary>
    /// When this is nonzero and JumpToTarget gets no maxDistance, the jump is the smaller of this
    /// value and the gap to the target.
    /// </summary>
    public float minJumpDistance;

    /// <summary>
    /// A 1-based index appended to attackAnimationName. The AttackFinished event cycles it from 1
    /// to attacksCount.
    /// </summary>
    [HideInInspector]
    public int attack = 1;
    [HideInInspector]
    public float lastAttackTime = -100f;

    /// <summary>
    /// The arrow made by CreateArrow, parented to the spawn point. The ShootArrow event hands it to
    /// Bullet.Shoot and then nulls it. DeleteArrowAction destroys it if the attack or special state
    /// exits before the shot.
    /// </summary>
    [HideInInspector]
    public GameObject _bulletObject;
    public bool rangeAutoAim;
    public GameObject newBulletPrefab;
    public GameObject arrowSpawnPosition;
    public GameObject rootBone;
    public Transform hudTargetTransform;
    public GameObject hudDamageShowPrefab;
    /// <summary>
    /// These count the numbered animation variants. Got-hit and death pick a random suffix from 1
    /// to the count, and a gothitCount of 0 skips the got-hit animation.
    /// </summary>
    public int attacksCount = 3;
    public int gothitCount = 1;
    public int deathCount = 1;
    public float knockBackPower = 2f;
    public List<Special> specials = new List<Special>();

    [SerializeField]
	protected float _hp;
    /// <summary>
    /// The setter assigns only when the value changes. Subclasses can override Hp and Mana.
    /// </summary>
    public virtual float Hp
    {
        get
        {
            return _hp;
        }
        set
        {
            if (_hp != value)
            {
                _hp = value;
            }
        }
    }

    [SerializeField]
    protected float _mp;
    public virtual float Mana
    {
        get
        {
            return _mp;
        }
        set
        {
            if (_mp != value)
            {
                _mp = value;
            }
        }
    }
    /// <summary>
    /// Health as a fraction of BaseStats.hp, or 0 when that maximum is zero so nothing divides by
    /// zero. Example: Hp 30 and BaseStats.hp 120 give 0.25.
    /// </summary>
    public float HpPercent
    {
        get
        {
            return Math.Abs(BaseStats.hp) > float.Epsilon ? Hp / BaseStats.hp : 0f;
        }
    }
    public float MpPercent
    {
        get
        {
            return Math.Abs(BaseStats.mp) > float.Epsilon ? Mana / BaseStats.mp : 0f;
        }
    }
    /// <summary>
    /// Level stats assigned in SetLevel. Both stat caches add them as their last term.
    /// </summary>
    public UnitStats GetCurrentStats { get; private set; }

    public ParticleSystem _gotHitEffect;

    public byte level { get; protected set; }
    /// <summary>
    /// Accumulates damage since the last knockback. ProcessGotHit triggers got-hit when the total
    /// exceeds FinalCon, and Update drains it by FinalCon × 0.8 per second. Example: with FinalCon
    /// 50 it drains 40 per second.
    /// </summary>
    [HideInInspector]
    public float damageTaken;
    /// <summary>
    /// godMode makes ApplyDamage return false at once. noobMode lets DamageUnit compute the damage
    /// but skips applying it.
    /// </summary>
    public bool godMode;
    public bool noobMode;

    [HideInInspector]
    public bool allowSpecialInterruptBySpecial = false;
    public UnitType type;

    public string spriteName;
    /// <summary>
    /// Reused StatsBonus instances, cleared and re-summed by RecalcBaseStats and RecalcFinalStats.
    /// </summary>
    StatsBonus _cacheBaseStats;
    StatsBonus _cacheFinalStats;

    #region UnityMethods

    protected SoundEffects soundEffects;
    /// <summary>
    /// The order matters here. Components are fetched before Check, SetLevel must run before
    /// GetCurrentStats is read, and the state machine closures capture this unit and the locals
    /// defined below.
    /// </summary>
    protected virtual void Awake()
    {
        _audioSource = gameObject.GetComponent<AudioSource>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        animationRunner = GetComponentInChildren<BaseUnitAnimationRunner>();
        soundEffects = GetComponentInChildren<SoundEffects>();

        // If Check fails, the object is deactivated before any state machine exists. Unity then
        // does not call Update, which would otherwise dereference a null stateMachine.
        if (!Check())
        {
            gameObject.SetActive(false);
            return;
        }

        // Create animations by find all keys..
        animationRunner.RefreshAnimation();
        // Animation events drive damage, arrow creation and shooting, combo advance and forward
        // jumps through OnAnimationEvent.
        animationRunner.onAnimationEvent += OnAnimationEvent;

        //// Setup initial values
        SetLevel(1);
        Hp = GetCurrentStats.Health;
        Mana = GetCurrentStats.Mana;
        defaultUnitSpeed = navMeshAgent.speed;

        #region StateMachineDefinition
        var idle = State.WithName(StateId.Idle).AddEntryActions(PlayIdleAnimationAction());
        var run = State.WithName(StateId.Run).AddEntryActions(PlayRunAnimationAction()).AddCurrentActions(MoveToTargetAction()).AddExitActions(StopUnitAction());
        // On entry the attack state picks the combo animation. Each frame it turns toward the
        // target. On exit it destroys any arrow that was created but not shot.
        var attack = State.WithName(StateId.Attack).AddEntryActions(new DelegateAction(StartAttack)).AddCurrentActions(RotateToTargetAction()).AddExitActions(DeleteArrowAction());
        var gotHit = State.WithName(StateId.GotHit, EventID.OnGotHitFinished, EventID.OnGotHit, EventID.OnDeath, EventID.OnSpecial).AddEntryActions(new DelegateAction(() =>
        {
            // With no got-hit animation, the state ends at once by pushing OnGotHitFinished, which
            // event_to_idle maps back to idle.
            if (gothitCount == 0)
            {
                OnKnockbackFinished();
                return;
            }

            // The int overload of Random.Range excludes its upper bound, so the index runs from 1
            // to gothitCount. Example: gothitCount 2 yields suffix 1 or 2. The whole-number float
            // formats without decimals in the name.
            float animationIndex = UnityEngine.Random.Range(0, gothitCount) + 1;
            string animationName = animationRunner.gotHitAnimationName + animationIndex;
            float animLength = animationRunner.animation.GetClip(animationName).length;

            PlayAnimation(animationName);

            // This slot is filled by ProcessGotHit when it pushes OnGotHit. A NaN vector is only
            // logged; passing it to iTween would corrupt the position.
            var knockDirection = (Vector3)stateMachine[StateDataID.KnockBackAmount];

            if (float.IsNaN(knockDirection.magnitude))
            {
                Log.i(string.Format("!!! Knocking in {0}, this: {1}, time {2}", knockDirection, this, animLength));
            }
            else
            {
                // make translation
                iTween.MoveBy(gameObject, iTween.Hash("amount", knockDirection, "looktarget", transform.position, "looktime", animLength / 2f, "time", animLength, "easetype", iTween.EaseType.easeOutExpo, "space", Space.World));
            }
            // OnKnockbackFinished pushes OnGotHitFinished after the clip's length, which returns
            // the unit to idle. The death state's entry cancels this timer.
            Invoke("OnKnockbackFinished", animLength);

        }));
        var special = State.WithName(StateId.Special, EventID.OnSpecialFinished, EventID.OnDeath).AddEntryActions(new DelegateAction(StartSpecial)).AddCurrentActions(new DelegateAction(PerformSpecial)).AddExitActions(DeleteArrowAction());
        var death = State.WithName(StateId.Death, EventID.OnResurect).AddEntryActions(new DelegateAction(() =>
        {
            // Cancelling here stops a knockback timer started before death from pushing
            // OnGotHitFinished after the unit has died.
            CancelInvoke("OnKnockbackFinished");
            CleanActiveBuffs();
            PlayAnimation(animationRunner.deathAnimationName + (UnityEngine.Random.Range(0, deathCount) + 1));
        })).AddExitActions(new DelegateAction(() =>
        {
            collider.enabled = true;

            if (navMeshAgent.enabled)
            {
                navMeshAgent.avoidancePriority = 50;
                navMeshAgent.Resume();
                navMeshAgent.Stop();
            }

            stateMachine.ClearEvent(EventID.OnAttackFinished);
            stateMachine.ClearEvent(EventID.OnSpecial);
            stateMachine.ClearEvent(EventID.OnClick);
            stateMachine.ClearEvent(EventID.OnEvasion);
            stateMachine.ClearEvent(EventID.OnGoHome);
        }));

        var forcedState = State.WithName(StateId.Forced, EventID.OnForcePositionStop, EventID.OnDeath).AddEntryActions(new DelegateAction(() =>
        {
            // A null ForcedPosition, as pushed by ForceCurrentPosition, makes the unit stand idle
            // where it is until OnForcePositionStop arrives.
            if(stateMachine[StateDataID.ForcedPosition] != null)
            {
                PlayRunAnimationAction().Perform();
                MoveToAction(StateDataID.ForcedPosition).Perform();
            }
            else
            {
                PlayIdleAnimationAction().Perform();
            }

        })).AddCurrentActions(new DelegateAction(() =>
        {
            if(stateMachine[StateDataID.ForcedPosition] != null)
            {
                var p = (Vector3)stateMachine[StateDataID.ForcedPosition];
                // Height is ignored so that a vertical offset between the agent and the stored
                // point cannot keep the 0.1 arrival test from ever passing.
                p.y = transform.position.y;
                if (Vector3.Distance(transform.position, p) < 0.1f)
                {
                    // Clearing the position makes this arrival branch run only once. The optional
                    // ForcedRotation is applied then.
                    stateMachine[StateDataID.ForcedPosition] = null;
                    navMeshAgent.Stop();
                    PlayIdleAnimationAction().Perform();
                    if (stateMachine[StateDataID.ForcedRotation] != null)
                    {
                        gameObject.transform.rotation = (Quaternion)stateMachine[StateDataID.ForcedRotation];
                    }
                }
            }
        })).AddExitActions(new StateAction[] { StopUnitAction() });

        // Captured by the hold state's closures and reset on every entry, so the first attack
        // animation plays once per arrival. Later attacks continue through the AttackFinished
        // event while the unit is in Hold.
        bool attacked = false;
        var holdState = State.WithName(StateId.Hold, EventID.OnGotHit, EventID.OnDeath).AddEntryActions(new StateAction[] { new DelegateAction(() => { attacked = false; }), PlayRunAnimationAction(), MoveToAction(StateDataID.HoldPosition) }).AddCurrentActions(new DelegateAction(() =>
        {
            // Arrived treats a pending path as infinitely far, so a stale remainingDistance left
            // from the previous path cannot count as arrival.
            if (!attacked && Arrived().Test())
            {
                attacked = true;
                PlayAnimation(animationRunner.attackAnimationName + attack);
                if (stateMachine[StateDataID.HoldRotation] != null)
                {
                    gameObject.transform.rotation = (Quaternion)stateMachine[StateDataID.HoldRotation];
                }
            }
        })).AddExitActions(new StateAction[] { StopUnitAction(), DeleteArrowAction() });

        // Reached on OnGameOver. It plays idle and has no transitions of its own.
        var fullIdle = State.WithName(StateId.FullIdle, EventID.OnResurect).AddEntryActions(PlayIdleAnimationAction());

        var idle_to_run = Transition.ToState(run, TransitionID.idleToRun).WithCondition(new DelegateCondition(() =>
        {
            // Idle starts running only when a live target is closer than visibleRange. HasTarget
            // also clears a dead target as a side effect.
            return HasTarget() && Vector3.Distance(transform.position, TargetEnemy.transform.position) < visibleRange;
        }));
        var idle_to_attack = Transition.ToState(attack, TransitionID.idleToAttack).WithCondition(IdleToAttackCondition());

        // In this class InAttackRangeCondition always yields false, because SetClosestUnitInRange
        // returns false. Run then leaves only to idle unless a subclass overrides
        // SetClosestUnitInRange.
        var run_to_attack = Transition.ToState(attack, TransitionID.runToAttack).WithCondition(InAttackRangeCondition());
        var run_to_idle = Transition.ToState(idle, TransitionID.runToIdle).WithCondition(new DelegateCondition(() => { return !HasTarget(); }));

        var event_to_death = TransitionEvent.ToState(death, TransitionID.toDeath).OnEvents(EventID.OnDeath);
        var event_to_got_hit = TransitionEvent.ToState(gotHit, TransitionID.toGotHit).OnEvents(EventID.OnGotHit);
        var event_to_special = TransitionEvent.ToState(special, TransitionID.toSpecial).OnEvents(EventID.OnSpecial);
        // Every "finished" event, plus resurrect and an explicit idle, returns the unit to idle.
        var event_to_idle = TransitionEvent.ToState(idle, TransitionID.toIdle).OnEvents(EventID.OnAttackFinished, EventID.OnGotHitFinished, EventID.OnSpecialFinished, EventID.OnForcePositionStop, EventID.OnResurect, EventID.OnIdle);
        var event_to_forced = TransitionEvent.ToState(forcedState, TransitionID.toForced).OnEvents(EventID.OnForcePosition);
        var event_to_hold = TransitionEvent.ToState(holdState, TransitionID.toHold).OnEvents(EventID.OnHoldPosition);
        var event_when_game_over = TransitionEvent.ToState(fullIdle, TransitionID.toFullIdle).OnEvents(EventID.OnGameOver);

        idle.AddTransitionsAfter(idle_to_attack, idle_to_run);
        run.AddTransitionsAfter(run_to_attack, run_to_idle);

        stateMachine = new StateMachine(idle, run, attack, death, special, forcedState, holdState, gotHit, fullIdle).AddEventTransitions(event_to_death, event_to_idle, event_to_got_hit, event_to_special, event_to_forced, event_to_hold, event_when_game_over);
        #endregion
        stateMachine.SetLogData(name, enableLogging);

        // Registration makes this unit visible to the range and nearest-unit queries that other
        // units run.
        UnitCollection.Add(type, this);
    }

    protected virtual void Start()
    {
        // stateMachine stays null when Check failed in Awake.
        if (stateMachine != null)
            stateMachine.Start();
    }

    /// <summary>
    /// Requires a NavMeshAgent, an animation runner and a collider, and a knockback resistance of
    /// at least 1. Otherwise the failure is logged and false is returned.
    /// </summary>
    protected virtual bool Check()
    {
        if (navMeshAgent == null || animationRunner == null || collider == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Not all components are present for: {0} of type {1}.", new object[] {gameObject, GetType() });
            return false;
        }

        if (knockBackResistance < 1)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Knockback resistance cannot be less than 1.");
            return false;
        }
        return true;
    }

    protected virtual void OnDestroy()
    {
        UnitCollection.Remove(type, this);
    }

    /// <summary>
    /// State actions run every frame even while the unit is dead. Regeneration and buff checks run
    /// only while it is alive.
    /// </summary>
    protected virtual void Update()
    {
        stateMachine.RunActions();

        if (!IsDead)
        {
            var regenHealth = FinalStats.hpRegen * Time.deltaTime;
            var regenMana = FinalStats.mpRegen * Time.deltaTime;

            // At home or in the castle, a flat 10 is added every frame without deltaTime scaling.
            // Example: at 60 frames per second that is 600 health per second, capped by the lines
            // below.
            if (AccountState.isHomeOrCastle)
            {
                regenHealth += 10;
                regenMana += 10;
            }

            // The caps use BaseStats, so timed buffs in FinalStats do not raise the regeneration
            // ceiling.
            Hp = Mathf.Min(BaseStats.hp, Hp + regenHealth);
            Mana = Mathf.Min(BaseStats.mp, Mana + regenMana);


            Buff.CheckBuffs(this);
        }

        // The got-hit accumulator drains whether the unit is alive or dead and never goes below
        // zero.
        damageTaken = Mathf.Max(0, damageTaken - FinalCon * 0.8f * Time.deltaTime);
    }
    #endregion

    #region Level
    public BaseUnit()
    {
    }

    /// <summary>
    /// Out-of-range levels are logged but still stored through the byte cast. GetCurrentStats is
    /// assigned first because both recalculations add it, and then health and mana are refilled to
    /// the new BaseStats.
    /// </summary>
    public virtual void SetLevel(int targetLevel)
    {
        if (enableLogging)
        {
            Log.i("[BaseUnit] SetLevel: target {0}, level {1}", targetLevel, level);
        }
        if (targetLevel > byte.MaxValue || targetLevel <= 0)
        {
            Log.e("Error set level {0}", targetLevel);
        }

        level = (byte)targetLevel;
        GetCurrentStats = GetStats;
        RecalcBaseStats();
        RecalcFinalStats();
        Hp = BaseStats.hp;
        Mana = BaseStats.mp;
    }
    /// <summary>
    /// Level stats are looked up by hero type and level. The base class passes HeroType.Any.
    /// </summary>
    protected virtual UnitStats GetStats
    {
        get
        {
            return UnitStatsHelper.GetHeroStats(GetHeroType(), level);
        }
    }

    #endregion

    #region IsDead

    /// <summary>
    /// Uses float.Epsilon so that only a zero or negative remainder counts as empty.
    /// </summary>
    public bool HasNoHealth
    {
        get
        {
            return Hp <= float.Epsilon;
        }
    }

    /// <summary>
    /// Returns true even when OnDeath is already queued. In that case it pushes nothing new. The
    /// unit is recorded as its own killer.
    /// </summary>
    public bool Suicide()
    {
        if (IsDead)
            return false;

        if (!stateMachine.HasEvent(EventID.OnDeath))
        {
            stateMachine.ClearEvent(EventID.OnDeath);
            Hp = 0;
            stateMachine.PushEvent(EventID.OnDeath, new object[] { StateDataID.Killer, this });
        }
        
        return true;
    }
    /// <summary>
    /// Heals only living units and caps the result at BaseStats.hp.
    /// </summary>
    public virtual bool ApplyHeal(float heal)
    {
        if (IsDead)
            return false;

        Hp = Mathf.Min(BaseStats.hp, Hp + heal);
        return true;
    }

    /// <summary>
    /// Spawns a floating number under the HUD root, 1 unit above the unit, white for BaseEnemy and
    /// red otherwise, and destroys it after 1.5 seconds.
    /// </summary>
    void ShowDamageHud(float damage)
    {
        var newDamageShower = NGUITools.AddChild(HUDRoot.instance.gameObject, hudDamageShowPrefab);
        var uiFT = newDamageShower.AddComponent<UIFollowTarget>();
        uiFT.position = transform.position + new Vector3(0f, 1f, 0f);
        uiFT.layer = gameObject.layer;
        newDamageShower.GetComponent<HUDText>().Add(damage.ToString(), (this is BaseEnemy ? Color.white : Color.red), 0f);
        Destroy(newDamageShower, 1.5f);
    }

    public virtual bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        if (godMode || IsDead)
            return false;

        _lastDamage = aggressor;

        // recheck killer between players
        if (!(this is BaseEnemy) || Hero.Is(aggressor) || aggressor == BaseTrap.Trap)
        {
            if(hudDamageShowPrefab != null && !AccountState.isTutorial)
            {
                ShowDamageHud(damage);
            }
        }

        //make sure we don't send negative damage in OverkillPoints
        var validDamage = Mathf.Min(Hp, damage);

        Hp -= validDamage;

        if (Hero.Is(aggressor))
        {
            Hero.instance.AddOverkillPoints(validDamage);
        }

        if (_gotHitEffect != null)
        {
            _gotHitEffect.Play();
        }

        if (HasNoHealth)
        {
            // try to prevent second rip
            bool allowDeath = true;

            // In network play, only the owner's PhotonView may push a hero's death, so the same
            // death is not triggered on each client.
            if (AccountState.isNetwork && type == UnitType.Hero)
            {
                var PV = PhotonView.Get(this);
                allowDeath = PV.isMine;
            }

            // The HasEvent check keeps a second fatal hit from queuing OnDeath again. The death
            // slide uses the normalized direction times deathKnockbackDistance, and iTween calls
            // DisableNavMeshAgent by name when it completes.
            if (allowDeath && !stateMachine.HasEvent(EventID.OnDeath))
            {
                stateMachine.ClearEvent(EventID.OnDeath);

                stateMachine.PushEvent(EventID.OnDeath, new object[] { StateDataID.Killer, aggressor });
                Hp = 0;
                knockDirection = knockDirection.normalized;

                iTween.MoveBy(gameObject, iTween.Hash(
                        "amount", knockDirection * deathKnockbackDistance,
                        "looktarget", transform.position,
                        "looktime", deathKnockbackDistance / 2f / 2f,
                        "speed", 2f,
                        "easetype", iTween.EaseType.easeOutExpo,
                        "space", Space.World,
                        "oncomplete", "DisableNavMeshAgent"));
            }
        }
        else
        {
            // A hit that leaves the unit alive goes to ProcessGotHit with the unclamped damage
            // value.
            ProcessGotHit(damage, knockDirection, knockPower);
        }

        OnDamage();

        return true;
    }
    protected virtual void OnDamage()
    {
    }

    /// <summary>
    /// Runs when the death slide ends. It does nothing if the unit was resurrected during the
    /// slide. Otherwise it turns off the collider and gives the agent priority 90.
    /// </summary>
    void DisableNavMeshAgent()
    {
        if (IsDead)
        {
            collider.enabled = false;
            if (navMeshAgent.enabled)
            {
                navMeshAgent.Stop(true);
                navMeshAgent.avoidancePriority = 90;
            }
        }
    }

    #endregion

    #region GotHit
    /// <summary>
    /// Hits during a special, including the hidden state, add no damage toward knockback. A knock
    /// ratio below 1 becomes 0, and larger ratios cap at 3.05. Knockback fires when accumulated
    /// damage exceeds FinalCon or the ratio tops 3. Example: knockPower 7 and resistance 2 give
    /// 3.5, capped to 3.05, which knocks back at once. Power 4 gives 2, which waits for accumulated
    /// damage.
    /// </summary>
    protected virtual void ProcessGotHit(float damage, Vector3 knockDirection, float knockPower)
    {
        if (InState(StateId.Special))
        {
            return;
        }
        float realKnock = knockPower / knockBackResistance < 1f ? 0 : Mathf.Min(3.05f, knockPower / knockBackResistance);
        damageTaken += damage;
        if (enableLogging)
        {
            Log.w("Damage taken: " + damageTaken + ", last damage: " + damage + ", knock power: " + knockPower + ", con: " + FinalCon);
        }
        if (damageTaken > FinalCon || realKnock > 3)
        {
            var knockBackAmount = realKnock * knockDirection.normalized;
            damageTaken = 0f;
            stateMachine.PushEvent(EventID.OnGotHit, new object[] { StateDataID.KnockBackAmount, knockBackAmount });
        }
    }

    /// <summary>
    /// Spawns the bullet prefab at the spawn point's world position and rotation, unparented,
    /// unlike CreateArrow.
    /// </summary>
    public UnityEngine.Object InstantiateBullet()
    {
        Transform xf = arrowSpawnPosition.transform;
        return Instantiate(newBulletPrefab, xf.position, xf.rotation);
    }
    
    /// <summary>
    /// Called by the bullet when it hits. Damage uses the default knockBackPower and multiplier 1.
    /// </summary>
    public virtual void OnArrowHit(BaseUnit target, Bullet bullet = null)
    {
        ApplyDamageOnUnit(target);
    }

    private void OnKnockbackFinished()
    {
        stateMachine.PushEvent(EventID.OnGotHitFinished);
    }
    #endregion /* gotHit */

    #region Attack
    /// <summary>
    /// Resets the combo when the pause since the last attack exceeds attackComboCooldown. Example:
    /// with a cooldown of 2, attacking 3 seconds after the last one restarts at attack 1. Attacks 1
    /// second apart continue the current index.
    /// </summary>
    protected virtual void StartAttack()
    {
        if (Time.time - lastAttackTime > attackComboCooldown)
            attack = 1;

        lastAttackTime = Time.time;

        PlayAnimation(animationRunner.attackAnimationName + attack);
        
    }

    /// <summary>
    /// Knock power is a random float from 1.5 to 2.5.
    /// </summary>
    public void RangeAttack(float range, float damageMultiplier = 1)
    {
        RangeAttack(range, UnityEngine.Random.Range(1.5f, 2.5f), damageMultiplier);
    }

    /// <summary>
    /// Hits every enemy UnitCollection finds within range, with no sector test and no facing
    /// requirement.
    /// </summary>
    public void RangeAttack(float range, float knockPower, float damageMultiplier = 1)
    {
        var enemies = UnitCollection.FindEnemiesInRange(this, range);
        foreach(var enemy in enemies)
        {
            ApplyDamageOnUnit(enemy, knockPower, damageMultiplier);
        }
    }

    public void RangeAttackFromPosition(Vector3 position, float range, float knockBackPower, float damageMultiplier = 1)
    {
        var enemies = UnitCollection.FindEnemiesInRangeFromPosition(this, position, range);
        foreach(var enemy in enemies)
        {
            ApplyDamageOnUnit(enemy, knockBackPower, damageMultiplier);
        }
    }

    protected void CustomAttackEnemies(float damage, float knockBackFactor)
    {
        CustomAttackEnemies(damage, knockBackFactor, attackAngle, attackRange);
    }

    /// <summary>
    /// The parameters shadow the fields of the same name. Single hits only the live target within
    /// range, while Splash hits each enemy in range inside the cone. Damage here is the caller's
    /// value, not strength.
    /// </summary>
    protected void CustomAttackEnemies(float damage, float knockBackFactor, float attackAngle, float attackRange)
    {
        switch(damageType)
        {
            case DamageType.Single:
                if(HasTarget() && Vector3.Distance(transform.position, TargetEnemy.transform.position) < attackRange)
                {
                    ApplyDamageOnUnit(TargetEnemy, damage, knockBackFactor, 1f);
                }
                break;
            case DamageType.Splash:
                var enemies = UnitCollection.FindEnemiesInRange(this, attackRange);
                foreach(var enemy in enemies)
                {
                    if(InAttackSector(enemy.transform.position, attackAngle))
                    {
                        ApplyDamageOnUnit(enemy, damage, knockBackFactor, 1f);
                    }
                }
                break;
        }
    }

    protected virtual void AttackEnemies()
    {
        AttackEnemies(knockBackPower);
    }

    public void AttackEnemies(Special special)
    {
        AttackEnemies(special[SpecialParameterType.knockback], special[SpecialParameterType.damageMultiplier]);
    }

    /// <summary>
    /// Works like CustomAttackEnemies, but damage comes from FinalStats.str through the
    /// three-argument ApplyDamageOnUnit overload.
    /// </summary>
    public void AttackEnemies(float knockPower, float damageMultiplier = 1)
    {
            switch (damageType)
            {
                case DamageType.Single:
                    if (HasTarget() && Vector3.Distance(transform.position, TargetEnemy.transform.position) < attackRange)
                    {
                        ApplyDamageOnUnit(TargetEnemy, knockPower, damageMultiplier);
                    }
                    break;
                case DamageType.Splash:
                    var enemies = UnitCollection.FindEnemiesInRange(this, attackRange);
                    foreach (var enemy in enemies)
                    {
                        if (InAttackSector(enemy.transform.position, attackAngle))
                        {
                            ApplyDamageOnUnit(enemy, knockPower, damageMultiplier);
                        }
                    }
                    break;

            }
    }

    /// <summary>
    /// These overloads narrow down to DamageUnit. Missing damage defaults to FinalStats.str,
    /// missing knock to knockBackPower, and a missing direction to the unnormalized vector from
    /// this unit to the target.
    /// </summary>
    public void ApplyDamageOnUnit(BaseUnit unit)
    {
        ApplyDamageOnUnit(unit, knockBackPower, 1);
    }

    public void ApplyDamageOnUnit(BaseUnit unit, float knockPower, float damageMultiplier)
    {
        ApplyDamageOnUnit(unit, FinalStats.str, knockPower, damageMultiplier);
    }

    public void ApplyDamageOnUnit(BaseUnit unit, float knockPower, Vector3 knockBackDirection, float damageMultiplier)
    {
        ApplyDamageOnUnit(unit, FinalStats.str, knockPower, knockBackDirection, damageMultiplier);
    }

    public void ApplyDamageOnUnit(BaseUnit unit, float damage, float knockBackFactor, float damageMultiplier)
    {
        if (unit != null && transform != null)
        {
            ApplyDamageOnUnit(unit, damage, knockBackFactor, unit.transform.position - transform.position, damageMultiplier);
        }
    }

    public void ApplyDamageOnUnit(BaseUnit unit, float damage, float knockBackFactor, Vector3 knockBackDirection, float damageMultiplier = 1)
    {
        DamageUnit(unit, damage, knockBackFactor, knockBackDirection, damageMultiplier);
    }

    /// <summary>
    /// Defence divides damage by 1 + def/100. Example: def 50 gives a factor of 0.667, so 30
    /// becomes 20. Attacker buffs then add to that reduced figure and target buffs subtract from
    /// it. The result is clamped at 0, varied by RandomByPercent with 0.05, floored to a whole
    /// number and passed to the target's ApplyDamage.
    /// </summary>
    void DamageUnit(BaseUnit unit, float damage, float knockBackFactor, Vector3 knockBackDirection, float damageMultiplier)
    {
        if (unit == null)
        {
            return;
        }
        damage *= damageMultiplier;

        // calc reduction by defence
        float def = unit.FinalStats.def;
        float reduction = 1 - (def * 0.01f / (def * 0.01f + 1));
        damage *= reduction;


        float addiditonalDamage = 0;
        // apply on attack buffs
        foreach (var b in ActiveBuffs)
        {
            addiditonalDamage += b.ApplyOnAttack(unit, damage);
        }
        // anti-buffs on attack
        foreach (var b in unit.ActiveBuffs)
        {
            addiditonalDamage -= b.ApplyOnDefence(this, damage);
        }

        damage = UnityEngine.Mathf.Max(0, damage + addiditonalDamage);
        if (noobMode == false)
        {
            damage = Mathf.FloorToInt(AnimationHelper.RandomByPercent(damage, 0.05f));
            unit.ApplyDamage(damage, knockBackDirection, knockBackFactor, this);
        }
    }

    /// <summary>
    /// Parents the new arrow to the spawn point with a fixed local offset and rotation, so it
    /// follows the animation until ShootArrow releases it.
    /// </summary>
    protected virtual void CreateArrow()
    {
        _bulletObject = Instantiate(newBulletPrefab) as GameObject;
        _bulletObject.transform.parent = arrowSpawnPosition.transform;
        _bulletObject.transform.localPosition = new Vector3(-0.4f, 0f, 0f);
        _bulletObject.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
    }

    /// <summary>
    /// The event names come from animation clips. A ShootArrow event with no prepared arrow does
    /// nothing, and unknown names are only logged.
    /// </summary>
    protected virtual void OnAnimationEvent(string eventName)
    {
        if (enableLogging)
        {
            Log.i("Animation event in base unit: " + eventName);
        }

        switch (eventName)
        {
            case "ApplyDamage":
                AttackEnemies();
                break;
            case "CreateArrow":
                CreateArrow();
                break;
            case "ShootArrow":
                if (_bulletObject != null)
                {
                    var bullet = _bulletObject.GetComponent<Bullet>();
                    bullet.Shoot(this, rangeAutoAim, TargetEnemy, OnArrowHit);
                    _bulletObject = null;
                }
                break;
            case "AttackFinished":
                // Advances the combo 1 → 2 → … → attacksCount → 1. Example: attacksCount 3 and
                // attack 3 give 3 % 3 + 1 = 1. In Hold the next swing plays directly; elsewhere
                // OnAttackFinished returns the unit to idle.
                attack = attack % attacksCount + 1;
                if (InState(StateId.Hold))
                {
                    PlayAnimation(animationRunner.attackAnimationName + attack);
                }
                else
                {
                    stateMachine.PushEvent(EventID.OnAttackFinished);
                }
                break;
            case "KnockForward":
                JumpToTarget();
                break;
            default:
                if (enableLogging)
                {
                    Log.w("Unknown animation on event = {0}", eventName);
                }
                break;
        }
    }

    #endregion

    #region Targeting/Special

    /// <summary>
    /// Clears a destroyed or dead target through ChangeTargetOn(null), so overrides of
    /// ChangeTargetOn see the reset.
    /// </summary>
    public bool HasTarget()
    {
        if (TargetEnemy == null || TargetEnemy.IsDead)
        {
            ChangeTargetOn(null);

            return false;
        }

        return true;
    }
    /// <summary>
    /// Dereferences TargetEnemy without a null check, so call it only after HasTarget returns true.
    /// </summary>
    protected float DistanceToTarget()
    {
        return Vector3.Distance(TargetEnemy.transform.position, transform.position);
    }

    public virtual void ChangeTargetOn(BaseUnit enemy)
    {
        TargetEnemy = enemy;
    }
    #endregion

    #region AttackSector
    public bool InAttackSector(Vector3 position, float angle)
    {
        return InAttackSector(position, angle, transform.forward);
    }

    /// <summary>
    /// Uses the y components of two xz cross products, one against each cone edge (baseVector
    /// turned by +angle and -angle). Both must come out non-positive. Example: forward (0,0,1) and
    /// angle 80 give -1 and -1 for a point straight ahead, so true. A point at (1,0,0) gives -1 and
    /// +1, so false. Zero values count as -1, so points on an edge, or at the unit itself, pass.
    /// </summary>
    protected bool InAttackSector(Vector3 position, float angle, Vector3 baseVector)
    {
        var okCoord = transform.position;

        var leftQuat = Quaternion.AngleAxis(angle, Vector3.up);
        var rightQuat = Quaternion.AngleAxis(-angle, Vector3.up);

        var leftAngleSectorSide = leftQuat * baseVector;
        var rightAngleSectorSide = rightQuat * baseVector;

        var okTestBasePosition = position - okCoord;

        float positionWithLeftSide = rightAngleSectorSide.x * okTestBasePosition.z -
                                     rightAngleSectorSide.z * okTestBasePosition.x;

        float positionWithRightSide = okTestBasePosition.x * leftAngleSectorSide.z -
                                      okTestBasePosition.z * leftAngleSectorSide.x;

        positionWithLeftSide = positionWithLeftSide > 0 ? 1 : -1;
        positionWithRightSide = positionWithRightSide > 0 ? 1 : -1;

        bool onOutside = (positionWithLeftSide == positionWithRightSide) && positionWithLeftSide < 0;

        return onOutside;
    }
    #endregion

    #region Animation
    public void PlayAnimation(string animationName)
    {
        if (enableLogging)
        {
            Log.i("Unit: " + name + ", animation start: " + animationName);
        }
        animationRunner.Play(animationName);
    }

    /// <summary>
    /// The closure reads the animation name when it runs. The run and idle variants likewise read
    /// the runner's current name at that moment, not when the action is built.
    /// </summary>
    public FiniteStateMachineList.StateAction PlayAnimationAction(string animationName)
    {
        return new FiniteStateMachineList.DelegateAction(() => { PlayAnimation(animationName); });
    }

    public FiniteStateMachineList.StateAction PlayRunAnimationAction()
    {
        return new FiniteStateMachineList.DelegateAction(() => PlayAnimation(animationRunner.runAnimationName));
    }

    public FiniteStateMachineList.StateAction PlayIdleAnimationAction()
    {
        return new FiniteStateMachineList.DelegateAction(() => PlayAnimation(animationRunner.idleAnimationName));
    }
    #endregion

    #region Actions

    #region RunToTarget
    /// <summary>
    /// Re-targets the agent every frame the state runs, following a moving target. A NaN position
    /// is logged instead of being sent to the agent.
    /// </summary>
    public virtual FiniteStateMachineList.StateAction MoveToTargetAction()
    {
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            if (HasTarget())
            {
                var endPos = TargetEnemy.transform.position;

                if (float.IsNaN(endPos.magnitude))
                {
                    Log.i(string.Format("!!! moving in {0}, this: {1}, enemy {2}, {3}", endPos, this, this.TargetEnemy, TargetEnemy.transform.position ));
                }
                else
                {
                    navMeshAgent.SetDestination(endPos);
                }
            }
        });
    }
    #endregion

    #region ForcedPosition
    /// <summary>
    /// The slot is read each time the action runs. A null slot leaves the agent's current
    /// destination unchanged.
    /// </summary>
    public FiniteStateMachineList.StateAction MoveToAction(StateDataID key)
    {
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            var forcedPosition = stateMachine[key];
            if (forcedPosition != null)
            {
                SetDestinationCorrected((Vector3)forcedPosition);
            }
        });
    }

    public void SetDestinationCorrected(Vector3 destination)
    {
            navMeshAgent.SetDestination(destination);
    }

    /// <summary>
    /// Sums the straight segments between corners. Example: corners (0,0,0), (3,0,0) and (3,0,4)
    /// give 3 + 4 = 7. A null path or one with fewer than 2 corners gives 0.
    /// </summary>
    protected float PathLength(NavMeshPath path)
    {
        if (path == null || path.corners.Length < 2)
        {
            return 0;
        }
        float lengthSoFar = 0f;
        for (int i = 0; i < (path.corners.Length - 1); i ++)
        {
            lengthSoFar += Vector3.Distance(path.corners[i], path.corners[i + 1]);
        }
        return lengthSoFar;
    }

    /// <summary>
    /// Created lazily and reused by CorrectDestination, so it avoids allocating a new NavMeshPath
    /// on each call.
    /// </summary>
    protected NavMeshPath _correctDestinationPath;
    protected NavMeshPath CorrectDestinationPath
    {
        get
        {
            if(_correctDestinationPath == null)
            {
                _correctDestinationPath = new NavMeshPath();
            }
            return _correctDestinationPath;
        }
    }

    /// <summary>
    /// Fills CorrectDestinationPath for the destination but returns the destination unchanged.
    /// Overrides can inspect the computed path.
    /// </summary>
    public virtual Vector3 CorrectDestination(Vector3 destination)
    {
        navMeshAgent.CalculatePath(destination, CorrectDestinationPath);
        return destination;
    }
    #endregion

    public FiniteStateMachineList.StateAction StopUnitAction()
    {
        return new FiniteStateMachineList.DelegateAction(() => { navMeshAgent.Stop(); });
    }

    public FiniteStateMachineList.StateAction DebugAction(string constString)
    {
        return new FiniteStateMachineList.DelegateAction(() => Log.i(constString));
    }

    public FiniteStateMachineList.StateAction PostNotificationAction(DelegateNotificationCenter.NotificationID name)
    {
        return new FiniteStateMachineList.DelegateAction(() => DelegateNotificationCenter.DefaultCenter.PostNotification(this, name));
    }

    public virtual FiniteStateMachineList.StateAction DeleteArrowAction()
    {
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            if (_bulletObject != null)
            {
                Destroy(_bulletObject);
            }
        });
    }

    public FiniteStateMachineList.StateAction RotateToTargetAction()
    {
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            if (HasTarget())
            {
                LookAt(TargetEnemy.transform.position);
            }
        });
    }

    #endregion

    #region Conditions
    /// <summary>
    /// A pending path counts as infinitely far, so arrival means a computed path with under 0.1
    /// units remaining.
    /// </summary>
    public FiniteStateMachineList.Condition Arrived()
    {
        return new FiniteStateMachineList.DelegateCondition(() =>
        {
            float distanceToTarget = navMeshAgent.pathPending ? float.MaxValue : navMeshAgent.remainingDistance;
            return distanceToTarget < 0.1f;
        });
    }
    protected virtual bool SetClosestUnitInRange(FiniteStateMachineList.StateDataID key)
    {
        return false;
    }

    public FiniteStateMachineList.Condition InAttackRangeCondition(FiniteStateMachineList.StateDataID key = FiniteStateMachineList.StateDataID.None)
    {
        return new FiniteStateMachineList.DelegateCondition(() =>
        {
            return SetClosestUnitInRange(key);
        });
    }

    /// <summary>
    /// Enemies target the nearest unit from GetShortDistanceToPositiveUnit, and heroes the nearest
    /// Enemy. Other unit types never attack from idle. It assigns TargetEnemy directly, so
    /// overrides of ChangeTargetOn are not called.
    /// </summary>
    public FiniteStateMachineList.Condition IdleToAttackCondition()
    {
        return new FiniteStateMachineList.DelegateCondition(() =>
        {
            float distance = 0f;

            if (type == UnitType.Enemy)
            {
                BaseUnit closesUnit = UnitCollection.GetShortDistanceToPositiveUnit(transform.position, out distance);

                if (distance < attackRange)
                {
                    TargetEnemy = closesUnit;
                    return true;
                }
            }
            else if (type == UnitType.Hero)
            {
                BaseUnit enemy = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Enemy, out distance);
                if (distance < attackRange)
                {
                    TargetEnemy = enemy;
                    return true;
                }
            }

            return false;
        });
    }
    #endregion

    #region Special

    public bool IsCurrentSpecial(SpecialID id)
    {
        if(stateMachine == null)
        {
            return false;
        }
        var special = stateMachine[StateDataID.Special] as Special;
        return special != null && special.Id == id;
    }

    public bool Special(SpecialID id)
    {
        return Special(GetSpecialById(id));
    }

    /// <summary>
    /// Linear search over specials. If no id matches, it logs the unit's name and returns null,
    /// which Special(id) still forwards.
    /// </summary>
    public Special GetSpecialById(SpecialID id)
    {
        foreach (var special in specials)
        {
            if (special.Id == id)
            {
                return special;
            }
        }

        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find special attack for name: {0}.", name);
        return null;
    }

    /// <summary>
    /// Refuses a new special while in the special or hidden state unless
    /// allowSpecialInterruptBySpecial is set. Otherwise it pushes OnSpecial together with the
    /// special.
    /// </summary>
    public virtual bool Special(Special special)
    {
        if (InState(StateId.Special) && !allowSpecialInterruptBySpecial)
        {
            Log.w("Attempt to trigger special in special state.");
            return false;
        }
        stateMachine.PushEvent(EventID.OnSpecial, StateId.Special, special);
        return true;
    }

    /// <summary>
    /// Clears any pending click position and pays the mana cost, clamped at zero. Example: Mana 10
    /// and cost 25 leave 0; this method does not refuse the special.
    /// </summary>
    protected virtual void StartSpecial()
    {
        stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = null;
        Mana = Mathf.Max(0, Mana - CurrentSpecial.ManaCost);
    }

    protected virtual void PerformSpecial()
    {
    }

    /// <summary>
    /// The dust effect is parented under the shared dynamic-object root. The hero additionally
    /// posts a ShowDust notification.
    /// </summary>
    public void DustKnockForward()
    {
        var dustObject = Instantiate(knockForwardDustPrefab, transform.position, transform.rotation) as GameObject;
        dustObject.GetComponent<KnockForwardDustEffect>().PlayEffect();
        dustObject.transform.parent = DynamicObjectController.DynamicObject;

        // ugly hack
        if (Hero.Is(this))
        {
            DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.ShowDust);
        }
    }

    /// <summary>
    /// The gap is measured edge to edge using both units' bounds. Without a target, it jumps 1 unit
    /// forward. maxDistance caps the gap, distance overrides the result, and a gap over 5 with
    /// neither set refuses the jump. Example: a target 4 away with bounds 0.5 and 0.5 gives a gap
    /// of 3; minJumpDistance 2 jumps 2, while 0 jumps 3.
    /// </summary>
    public virtual bool JumpToTarget(float distance = 0, float jumpTime = 0.3f, float maxDistance = 0)
    {
        float distTo;
        Vector3 direction;

        if (HasTarget())
        {
            direction = TargetEnemy.transform.position - transform.position;
            float tmp = direction.magnitude;

            // The floor of 0.01 keeps the gap positive when the two units' bounds overlap.
            distTo = Mathf.Max(0.01f, tmp - (bounds + TargetEnemy.bounds));
            direction /= tmp;
        }
        else
        {
            distTo = 1f;
            direction = transform.forward;
        }

        if (maxDistance != 0 && distTo > maxDistance)
        {
            distTo = maxDistance;
        }

        if (distTo > 5 && distance == 0 && maxDistance == 0)
        {
            return false;
        }

        float jumpDistance = (minJumpDistance != 0 && maxDistance == 0) ? Mathf.Min(minJumpDistance, distTo) : distTo;
        jumpDistance = distance != 0 ? distance : jumpDistance;
        // The clamp allows negative values, which move the unit backward while it still faces
        // along the direction. Moves of 0.05 or less are skipped and return false.
        jumpDistance = Mathf.Clamp(jumpDistance, -100, 100);

        if (Mathf.Abs(jumpDistance) > 0.05f)
        {
            transform.rotation = Quaternion.LookRotation(direction);
            if (knockForwardDustPrefab != null)
                DustKnockForward();
            iTween.MoveBy(gameObject, iTween.Hash("amount", direction * jumpDistance,
                "time", jumpTime,
                "easetype", iTween.EaseType.easeOutExpo,
                "space", Space.World));

            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the special slot before pushing OnSpecialFinished, so CurrentSpecial and
    /// IsCurrentSpecial report nothing once the unit returns to idle.
    /// </summary>
    public virtual void StopSpecial()
    {
        stateMachine[StateDataID.Special] = null;
        stateMachine.PushEvent(EventID.OnSpecialFinished);
    }
    #endregion

    #region Functions
    /// <summary>
    /// Height is removed so the unit only turns around its vertical axis. A zero vector is skipped
    /// because LookRotation cannot build a rotation from it.
    /// </summary>
    public void LookAt(Vector3 position)
    {
        var directionToTarget = position - transform.position;
        directionToTarget.y = 0;
        if (directionToTarget != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(directionToTarget);
        }
    }

    public void LookAt(GameObject obj)
    {
        if (obj != null)
        {
            LookAt(obj.transform.position);
        }
    }

    /// <summary>
    /// The slot must hold a Vector3. A null slot cannot be unboxed and throws.
    /// </summary>
    public void LookAtPosition(StateDataID key)
    {
        LookAt((Vector3)stateMachine[key]);
    }

    public void LookAtObject(StateDataID key)
    {
        LookAt((GameObject)stateMachine[key]);
    }

    public void ForcePosition(Transform transform)
    {
        ForcePosition(transform.position, transform.rotation);

    }

    /// <summary>
    /// LastForcedPosition is written immediately, while ForcedPosition and ForcedRotation travel
    /// with the event. A null rotation leaves the facing the unit had on arrival.
    /// </summary>
    public void ForcePosition(Vector3 position)
    {
        stateMachine[StateDataID.LastForcedPosition] = position;
        stateMachine.PushEvent(EventID.OnForcePosition, new object[] { StateDataID.ForcedPosition, position, StateDataID.ForcedRotation, null });
    }

    public void ForcePosition(Vector3 position, Quaternion rotation)
    {
        stateMachine[StateDataID.LastForcedPosition] = position;
        stateMachine.PushEvent(EventID.OnForcePosition, new object[] { StateDataID.ForcedPosition, position, StateDataID.ForcedRotation, rotation });
    }

    /// <summary>
    /// Pushing a null position makes the forced state idle in place until ForcePositionStop is
    /// called.
    /// </summary>
    public void ForceCurrentPosition()
    {
        stateMachine[StateDataID.LastForcedPosition] = null;
        stateMachine.PushEvent(EventID.OnForcePosition, new object[] { StateDataID.ForcedPosition, null, StateDataID.ForcedRotation, null });
    }

    public void ForcePositionStop()
    {
        stateMachine.PushEvent(EventID.OnForcePositionStop);
    }

    /// <summary>
    /// The parameter shadows the cached transform property. The unit walks to the given transform's
    /// position and rotation, then attacks on arrival.
    /// </summary>
    public void HoldPosition(Transform transform)
    {
        Log.i("HoldPosition");
        stateMachine.PushEvent(EventID.OnHoldPosition, new object[] { StateDataID.HoldPosition, transform.position, StateDataID.HoldRotation, transform.rotation });
    }
    #endregion

    #region GetComponent

    /// <summary>
    /// Accepts only a live unit of a different type.
    /// </summary>
    public bool AcceptsUnit(BaseUnit unit)
    {
        if (unit == null || unit.type == type ||  unit.IsDead)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Measures the distance to the nearest unit of this unit's own type and compares it with
    /// visibleRange.
    /// </summary>
    public FiniteStateMachineList.Condition CheckDistance()
    {
        return new FiniteStateMachineList.DelegateCondition(() =>
        {
            float distance;
            UnitCollection.GetShortDistanceToUnit(transform.position, type, out distance);
            return distance < visibleRange;
        });
    }
    #endregion

    /// <summary>
    /// An inventory buff replaces the slot and refills Hp to the new FinalStats.hp. Other buffs are
    /// appended without a duplicate check. BaseStats is recalculated after either branch, before
    /// listeners are told.
    /// </summary>
    public void AddBuff(Buff buff)
    {
        if (buff is InventoryBuff)
        {
            InventoryBuffs = buff;
            RecalcFinalStats();
            Hp = FinalStats.hp;
        }
        else
        {
            ActiveBuffs.Add(buff);
            RecalcFinalStats();
        }
        RecalcBaseStats();
        if (OnAddBuff != null)
        {
            OnAddBuff(buff);
        }
    }

    /// <summary>
    /// Affects only ActiveBuffs. Removing a buff that is not in the list still fires the callback
    /// and recalculates both caches.
    /// </summary>
    public void RemoveBuff(Buff buff)
    {
        if (OnRemoveBuff != null)
        {
            OnRemoveBuff(buff);
        }
        ActiveBuffs.Remove(buff);

        RecalcBaseStats();
        RecalcFinalStats();
    }

    /// <summary>
    /// Each pass calls ClearBuff on the first buff and then removes it, so the loop ends once the
    /// list empties.
    /// </summary>
    public void CleanActiveBuffs()
    {
        while (ActiveBuffs.Count > 0)
        {
            ActiveBuffs[0].ClearBuff(this);
            RemoveBuff(ActiveBuffs[0]);
        }
    }

    #region Gizmos
    void OnDrawGizmos()
    {
        if (enableLogging)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, visibleRange);
        }
    }
    #endregion

    /// <summary>
    /// Example: con 20 and base def 3 give 20 + 30 = 50. Note that con comes from FinalStats and
    /// def from BaseStats.
    /// </summary>
    public float FinalCon
    {
        get
        {
            return FinalStats.con + BaseStats.def * 10;
        }
    }

    /// <summary>
    /// Sums all active buffs, the inventory buff and the level stats into the reused cache. It runs
    /// after SetLevel and after each buff change.
    /// </summary>
    private void RecalcFinalStats()
    {
        if (_cacheFinalStats == null)
        {
            _cacheFinalStats = new StatsBonus(0, 0, 0, 0, 0, 0, 0);
        }
        _cacheFinalStats.Clear();
        
        foreach (var buff in ActiveBuffs)
        {
            _cacheFinalStats.Add(buff.GetBonus());
        }

        if (InventoryBuffs != null)
        {
            _cacheFinalStats.Add(InventoryBuffs.GetBonus());
        }

        _cacheFinalStats.Add(GetCurrentStats);
    }

    public StatsBonus FinalStats
    {
        get
        {
            if (_cacheFinalStats == null)
            {
                _cacheFinalStats = new StatsBonus(0, 0, 0, 0, 0, 0, 0);
                RecalcFinalStats();
            }
            return _cacheFinalStats;
        }
    }

    /// <summary>
    /// Leaves out the timed buffs, so regeneration caps, heals and HpPercent ignore them.
    /// </summary>
    private void RecalcBaseStats()
    {
        if (_cacheBaseStats == null)
        {
            _cacheBaseStats = new StatsBonus(0, 0, 0, 0, 0, 0, 0);
        }
        _cacheBaseStats.Clear();

        if (InventoryBuffs != null)
        {
            _cacheBaseStats.Add(InventoryBuffs.GetBonus());
        }
        _cacheBaseStats.Add(GetCurrentStats);

    }

    public StatsBonus BaseStats
    {
        get
        {
            if (_cacheBaseStats == null)
            {
                RecalcBaseStats();
            }

            return _cacheBaseStats;
        }
    }

    public bool IsInHiddenState
    {
        get
        {
            return isInHiddenState;
        }
    }

    /// <summary>
    /// When true, InState(StateId.Special) also reports true, which blocks got-hit processing and
    /// new specials.
    /// </summary>
    protected bool isInHiddenState = false;

    /// <summary>
    /// Hides Component.transform with a cached reference, which the rest of the class uses instead
    /// of the component lookup.
    /// </summary>
    private Transform cachedTransform = null;
    public new Transform transform
    {
        get
        {
            if(cachedTransform == null)
            {
                cachedTransform = base.transform;
            }
            return cachedTransform;
        }
    }

    /// <summary>
    /// The hidden state counts as being in Special, but only for that one state query.
    /// </summary>
    public bool InState(StateId stateName)
    {
        var r = stateMachine.CurrentStateId == stateName;
        return stateName == StateId.Special ? r || isInHiddenState : r;
    }

    public virtual Common.Types.HeroType GetHeroType()
    {
        return HeroType.Any;
    }
    /// <summary>
    /// A unit counts as dead once its health is gone, once it is in the death state, or while an
    /// OnDeath event is still queued.
    /// </summary>
    public virtual bool IsDead
    {
        get
        {
            return HasNoHealth || InState(StateId.Death) || stateMachine.HasEvent(EventID.OnDeath);
        }
    }

    #region SoundEffect
    public void PlaySound(string soundName)
    {
        if (soundEffects != null)
        {
            soundEffects.PlaySFX(soundName);
        }
    }

    public DialogAction PlaySoundAction(string soundName)
    {
        return new DialogAction(() => PlaySound(soundName));
    }

    #endregion

    /// <summary>
    /// Within 1% of FinalStats, and false for dead units. Example: a maximum of 200 counts as full
    /// from 198.
    /// </summary>
    public bool IsFullHP { get { return !IsDead && Hp >= FinalStats.hp - (FinalStats.hp * 0.01f); } }
    public bool IsFullMP { get { return !IsDead && Mana >= FinalStats.mp - (FinalStats.mp * 0.01f); } }

    public Special CurrentSpecial
    {
        get
        {
            return stateMachine[StateDataID.Special] as Special;
        }
    }

    /// <summary>
    /// True when the hero or any party buddy is casting a Buff-type special. It returns false
    /// whenever the hero has no current special, whatever the buddies are doing.
    /// </summary>
    public static bool IsBuffUsed
    {
        get
        {
            if(Hero.Unit != null &&
                Hero.Unit.CurrentSpecial != null &&
                Hero.party != null)
            {
                bool r = Hero.Unit.CurrentSpecial.type == AbilityType.Buff;
                foreach(Buddy b in Hero.party)
                {
                    if(b.unit != null &&
                        b.unit.CurrentSpecial != null)
                    {
                        r |= b.unit.CurrentSpecial.type == AbilityType.Buff;
                    }
                }
                return r;
            }
            return false;
        }
    }
}
