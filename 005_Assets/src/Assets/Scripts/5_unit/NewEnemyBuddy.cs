/*
 * Drives an AI-controlled hero by hooking actions into its unit's finite state machine when the
 * component wakes. Idle looks for a target (its own nearest enemy first, then a party member's
 * target) and may play an occasional idle flourish. Idle and run ticks may start one of three
 * specials, and an added Evasion state dashes the unit a short distance in a pushed direction for
 * mana. The static party list is shared by every instance for borrowing targets and for party HP
 * and mana checks. ProcessHeroView must be called before evasion is used, because it sets heroView
 * and the opposing _attackType.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;
using Obravel.Common.Unity3d;

public class EnemyBuddy : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances: each adds itself in Awake, and target borrowing and the party
    /// HP/mana checks iterate it, including this instance itself.
    /// </summary>
    public static List<EnemyBuddy> party = new List<EnemyBuddy>();

    private UISlider hudHealthBar;
    /// <summary>
    /// Fixed order relied on by CheckSpecial: index 0 Directional, 1 Escape, 2 Buff.
    /// </summary>
    private Special[] _liskSpecial;
    /// <summary>
    /// Time each special type was last started; only Buff, Directional and Escape are seeded in
    /// Awake, and the indexer throws for a type with no key.
    /// </summary>
    private readonly Dictionary<AbilityType, float> specialCooldownTime = new Dictionary<AbilityType, float>();
    /// <summary>
    /// Added to lastTimeFun after a flourish, so the next one needs this plus a fresh delay of
    /// uninterrupted idle.
    /// </summary>
    private float cooldownFun = 120;
    private float delayBeforeFun = 5;
    private float lastTimeFun;
    /// <summary>
    /// Stays None until ProcessHeroView picks the side opposite the unit's own type.
    /// </summary>
    private UnitType _attackType = UnitType.None;
    /// <summary>
    /// Nav agent speed captured in AddEvasion, before any evasion speed buff is applied.
    /// </summary>
    protected float defaultUnitSpeed;
    private BaseUnitCharacter unit;
    private HeroView heroView;
    protected FiniteStateMachineList.StateMachine stateMachine;

    protected void Awake()
    {
        unit = GetComponent<BaseUnitCharacter>();
        if (unit == null)
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find unit for character controller.");

        stateMachine = unit.stateMachine;
        // Random 20–40 s wait before the first idle flourish; it is re-rolled after each one.
        delayBeforeFun = UnityEngine.Random.Range(20f, 40f);
        // Only direct children are enumerated, and only the first one named OverkillHalo is
        // enabled.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "OverkillHalo")
            {
                child.gameObject.SetActive(true);
                break;
            }
        }

        // Creates the Evasion state and its transitions, which TryEvasion later drives through
        // OnEvasion events.
        AddEvasion();

        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death)
            .AddEntryActions(new FiniteStateMachineList.DelegateAction(Died));

        FiniteStateMachineList.State idleState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
        // Entering idle restarts the flourish timer, so leaving and re-entering idle also drops
        // any pending cooldown.
        idleState.AddEntryActions(new FiniteStateMachineList.DelegateAction(() => lastTimeFun = Time.time))
            .AddCurrentActions(new FiniteStateMachineList.DelegateAction(() =>
            {
                // Units wearing wings never play the flourish.
                if (Time.time - lastTimeFun > delayBeforeFun && unit.Wings == null)
                {
                    delayBeforeFun = UnityEngine.Random.Range(20f, 40f);
                    // Pushing the timestamp into the future delays the next flourish: with
                    // cooldownFun 120 and a new delay of 30, the unit needs 150 s of continuous
                    // idle.
                    lastTimeFun = Time.time + cooldownFun;
                    var ani = unit.animationRunner;
                    ani.Play("idleFun");
                    // Queues the normal idle loop to resume after the flourish's length.
                    ani.Play(ani.idleAnimationName, ani.AnimationDuration("idleFun"));
                }
                // Grows the search radius by 0.04 every idle tick with no cap here, so 100 idle
                // ticks widen it by 4 units for FindEnemie and CheckSpecial.
                unit.visibleRange += 0.04f;
            }))
            .AddExitActions(new FiniteStateMachineList.DelegateAction(() => unit.animationRunner.InterruptDelaingPlay()));

        party.Add(this);
        // Registered after the flourish action, so target search runs on every idle tick after it.
        idleState.AddCurrentActions(FindTargetAction());

        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special)
            .AddCurrentActions(new FiniteStateMachineList.DelegateAction(() =>
            {
                // During an Escape special, sets the click position the special uses. With
                // attackRange 10, an archer 8 away (more than 7) heads to the enemy, while one 5
                // away keeps its own spot. Other heroes always head to the enemy.
                if (unit.CurrentSpecial.type == AbilityType.Escape)
                {
                    float minDistance;
                    var enemy = UnitCollection.GetShortDistanceToUnit(unit.transform.position, _attackType, out minDistance);
                    if (enemy != null)
                    {
                        if (unit.GetHeroType() == HeroType.Archer)
                        {
                            if (minDistance > unit.attackRange * .7f)
                                stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = enemy.transform.position;
                            else
                                stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = unit.transform.position;
                        }
                        else
                        {
                            stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = enemy.transform.position;
                        }
                    }
                }
            }));

        var runState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run);
        var inRun = InRun();

        // Lets the unit keep checking evasion while it is casting.
        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special)
            .AddCurrentActions(inRun);

        var checkSpecial = CheckSpecial();
        // The same action instance runs on entry and on every tick of both idle and run.
        idleState.AddEntryActions(checkSpecial).AddCurrentActions(checkSpecial);
        runState.AddEntryActions(checkSpecial).AddCurrentActions(checkSpecial);

        // Replaces the idle-to-run transition with one that fires only for a living target beyond
        // attack range.
        var toRun = FiniteStateMachineList.Transition.ToState(runState, FiniteStateMachineList.TransitionID.idleToRun).WithCondition(ToRunCondition());
        idleState.RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun).AddTransitionsAfter(toRun);

        unit.onDamaged += OnDamage;
        // Adds the Door1 nav layer to the walkable mask; & 31 keeps the shift within an int's 32
        // bits.
        unit.navMeshAgent.walkableMask |= 1 << (NavMesh.GetNavMeshLayerFromName("Door1") & 31);
        _liskSpecial = new Special[3];
        _liskSpecial[2] = unit.AbilityWithType(AbilityType.Buff);
        _liskSpecial[0] = unit.AbilityWithType(AbilityType.Directional);
        _liskSpecial[1] = unit.AbilityWithType(AbilityType.Escape);
        // Seeding with now minus cooldown makes the check Time.time - cooldown > seed true as soon
        // as any time passes after Awake, so every special starts ready.
        specialCooldownTime[AbilityType.Buff] = Time.time - _liskSpecial[2].cooldown;
        specialCooldownTime[AbilityType.Directional] = Time.time - _liskSpecial[0].cooldown;
        specialCooldownTime[AbilityType.Escape] = Time.time - _liskSpecial[1].cooldown;
    }

    /// <summary>
    /// Does nothing for a null prefab; otherwise it parents the bar under a pivot one unit above
    /// the character.
    /// </summary>
    public void SetHudBar(GameObject hudHealthBarPrefab)
    {
        if (hudHealthBarPrefab != null)
        {
            var hudPivot = new GameObject("hudPivot");
            hudPivot.transform.parent = transform;
            hudPivot.transform.localPosition = new Vector3(0f, 1f, 0f);

            var root = NGUITools.AddChild(hudPivot, hudHealthBarPrefab);
            hudHealthBar = root.GetComponentInChildren<UISlider>();
        }
    }

    private void OnDamage()
    {
        // A zero max HP shows an empty bar instead of dividing by zero; for example, Hp 30 of 120
        // gives 0.25.
        if (hudHealthBar != null)
            hudHealthBar.sliderValue = Math.Abs(unit.BaseStats.hp) < Single.Epsilon ? 0f : Mathf.Clamp01(unit.Hp / unit.BaseStats.hp);
    }

    protected FiniteStateMachineList.DelegateAction FindTargetAction()
    {
        // With no target it searches for one; a target in god mode is swapped for an attackable
        // one if possible. Evasion is checked every tick either way.
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            if (!unit.HasTarget())
                FindEnemie();
            else
            if (unit.TargetEnemy.godMode)
                TryFindAnyEnemie();

            TryEvasion();
        });
    }

    private void FindEnemie()
    {
        float dist = 0f;
        // Takes the nearest enemy only within visibleRange; otherwise it borrows the target of the
        // first other party member that has one.
        var enemy = UnitCollection.GetShortDistanceToUnit(transform.position, _attackType, out dist);
        if (dist < unit.visibleRange)
        {
            unit.ChangeTargetOn(enemy);
            unit.RotateToTargetAction().Perform();
        }
        else
        {
            foreach (var member in party)
            {
                if (member.unit != unit && member.unit.HasTarget())
                {
                    unit.ChangeTargetOn(member.unit.TargetEnemy);
                    unit.RotateToTargetAction().Perform();
                    break;
                }
            }
        }
    }

    private void TryFindAnyEnemie()
    {
        // A teammate's target that is not in god mode wins first; failing that, it takes the first
        // visible enemy in collection order, not the nearest one.
        bool isAdded = false;

        foreach (var member in party)
        {
            if (member.unit != unit && member.unit.HasTarget() && !member.unit.TargetEnemy.godMode)
            {
                unit.ChangeTargetOn(member.unit.TargetEnemy);
                unit.RotateToTargetAction().Perform();
                isAdded = true;
                break;
            }
        }

        if (!isAdded)
        {
            var enemies = UnitCollection.GetUnitByType(_attackType);
            foreach (var enemy in enemies)
            {
                // игнорим говно
                if (enemy == null || enemy.IsDead || enemy.type == UnitType.None || enemy.godMode) continue;

                float distance = Vector3.Distance(unit.transform.position, enemy.transform.position);

                if (unit.visibleRange > distance)
                {
                    unit.ChangeTargetOn(enemy);
                    unit.RotateToTargetAction().Perform();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ranged heroes closer than 60% of attack range mirror the target across their own position to
    /// back off; otherwise they dash toward it. Melee heroes within attack range do nothing. For
    /// example, with range 10, an archer 4 from its target aims 4 units the other way, 8 from the
    /// target.
    /// </summary>
    private void TryEvasion()
    {
        if (unit.HasTarget())
        {
            Vector3 destination = unit.TargetEnemy.transform.position;
            float distance = Vector3.Distance(unit.transform.position, destination);

            if (unit.GetHeroType() == HeroType.Archer || unit.GetHeroType() == HeroType.Mage)
            {
                if (distance < unit.attackRange * .6f)
                {
                    destination = transform.position + (transform.position - destination);
                }
            }
            else if (distance < unit.attackRange)
            {
                return;
            }

            var corrected = unit.CorrectDestination(destination);
            float correctedDistance = Vector3.Distance(unit.transform.position, corrected);

            // Corrected destinations within half a unit are ignored, so tiny or blocked moves
            // spend no mana.
            if (correctedDistance > .5f)
            {
                Evasion(corrected);
            }
        }
    }

    /// <summary>
    /// Attached only to the Special state's current actions in Awake.
    /// </summary>
    public FiniteStateMachineList.StateAction InRun()
    {
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            unit.RotateToTargetAction();
            TryEvasion();
        });
    }

    private FiniteStateMachineList.DelegateCondition ToRunCondition()
    {
        return new FiniteStateMachineList.DelegateCondition(() =>
            unit.TargetEnemy != null && !unit.TargetEnemy.IsDead
            && Vector3.Distance(unit.transform.position, unit.TargetEnemy.transform.position) > unit.attackRange);
    }

    private bool CheckSpecialCooldownAndMana(Special special)
    {
        // Example with cooldown 10, last use at 20: at 29, 19 > 20 fails; at 30.1, 20.1 > 20
        // passes. Level 0 specials are never ready.
        return (unit.Mana >= special.ManaCost)
                && (special.level > 0)
                && (Time.time - special.cooldown > specialCooldownTime[special.type]);
    }

    public void SetupSpecial(Special special)
    {
        unit.Special(special);
        // Records the start time that CheckSpecialCooldownAndMana measures the cooldown from.
        specialCooldownTime[special.type] = Time.time;
    }

    /// <summary>
    /// Checks run in priority order. The first flag comes from Hero.Is on the current target, not
    /// from any distance check. Example: a non-hero target, 3 enemies in range, escape unready and
    /// directional ready returns Directional. Below half HP with 2 in range and escape ready
    /// returns Escape.
    /// </summary>
    private AbilityType GetPreferedSpecial(bool isBossInAttackRange, int inAttackRange, int inVisibleRange, bool directionalEnabled, bool escapeEnabled, bool buffEnabled)
    {
        if (isBossInAttackRange)
        {
            if (buffEnabled) return AbilityType.Buff;
            if (directionalEnabled) return AbilityType.Directional;
        }

        if (inAttackRange >= 3)
        {
            if (escapeEnabled) return AbilityType.Escape;
            if (directionalEnabled) return AbilityType.Directional;
        }

        if (unit.HpPercent < .5f)
        {
            if ((isBossInAttackRange || inAttackRange >= 2) && escapeEnabled) return AbilityType.Escape;
        }

        // Buff goes to mages when someone needs mana and to archers when someone needs health; any
        // other hero needs 5 enemies in view.
        if (buffEnabled)
        {
            if (unit.GetHeroType() == HeroType.Mage)
            {
                if (CanRestoreManaParty()) return AbilityType.Buff;
            }
            else if (unit.GetHeroType() == HeroType.Archer)
            {
                if (CanHealthParty()) return AbilityType.Buff;
            }
            else if (inVisibleRange >= 5) return AbilityType.Buff;
        }

        return AbilityType.None;
    }

    private bool CanHealthParty()
    {
        // True once this unit or any living member, including itself again, is under 40% HP; for
        // example, 35 of 100 returns true at once.
        float minHp = unit.Hp / unit.BaseStats.hp;
        if (minHp < 0.4f)
        {
            return true;
        }
        foreach (var member in party)
        {
            if (member.unit.IsDead) continue;

            float mHp = member.unit.Hp / member.unit.BaseStats.hp;

            minHp = Mathf.Min(mHp, minHp);
            if (minHp < 0.4f)
            {
                return true;
            }
        }

        return false;
    }

    private bool CanRestoreManaParty()
    {
        // Same rule as CanHealthParty, using mana over max mana.
        float minMana = unit.Mana / unit.BaseStats.mp;
        if (minMana < 0.4f)
        {
            return true;
        }
        foreach (var member in party)
        {
            if (member.unit.IsDead) continue;

            float mMana = member.unit.Mana / member.unit.BaseStats.mp;

            minMana = Mathf.Min(mMana, minMana);
            if (minMana < 0.4f)
            {
                return true;
            }
        }

        return false;
    }

    public FiniteStateMachineList.StateAction CheckSpecial()
    {
        return new FiniteStateMachineList.DelegateAction(() =>
        {
            // Never picks a new special while one is already running.
            if (unit.InState(FiniteStateMachineList.StateId.Special)) return;

            bool directionalEnabled = CheckSpecialCooldownAndMana(_liskSpecial[0]);
            bool escapeEnabled = CheckSpecialCooldownAndMana(_liskSpecial[1]);
            // Buff is also blocked by the shared BaseUnit.IsBuffUsed flag.
            bool buffEnabled = CheckSpecialCooldownAndMana(_liskSpecial[2]) && !BaseUnit.IsBuffUsed;

            // Skips the enemy scan entirely when nothing is ready.
            if (!directionalEnabled && !escapeEnabled && !buffEnabled) return;

            var enemies = UnitCollection.GetUnitByType(_attackType);
            int inAttackRange = 0, inVisibleRange = 0;
            foreach (var enemy in enemies)
            {
                if (enemy.IsDead) continue;

                float dist = Vector3.Distance(enemy.transform.position, unit.transform.position);
                if (dist < unit.visibleRange) inVisibleRange++;
                // Enemies count as in attack range only while this unit has a target.
                if (dist < unit.attackRange && unit.TargetEnemy != null) inAttackRange++;
            }

            var targetEnemy = unit.TargetEnemy;

            AbilityType preferedSpecial = GetPreferedSpecial(Hero.Is(targetEnemy), inAttackRange, inVisibleRange, directionalEnabled, escapeEnabled, buffEnabled);

            if (preferedSpecial != AbilityType.None)
            {
                // Stops any tween on this object before the special starts.
                iTween.Stop(gameObject);
                SetupSpecial(unit.AbilityWithType(preferedSpecial));
            }
        });
    }

    /// <summary>
    /// Costs 3% of current-stats mana, for example 6 when that mana is 200.
    /// </summary>
    private float EvasionManaCost { get { return unit.GetCurrentStats.Mana * .03f; } }

    protected void AddEvasion()
    {
        defaultUnitSpeed = unit.navMeshAgent.speed;

        FiniteStateMachineList.State idleState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);

        var evasionState = FiniteStateMachineList.State
            .WithName(FiniteStateMachineList.StateId.Evasion, FiniteStateMachineList.EventID.OnEvasionStop, FiniteStateMachineList.EventID.OnGotHit, FiniteStateMachineList.EventID.OnSpecial, FiniteStateMachineList.EventID.OnDeath, FiniteStateMachineList.EventID.OnForcePosition)
            .AddEntryActions(new FiniteStateMachineList.DelegateAction(() =>
            {
                // Winged units use the fly animation instead of the roll.
                string rollAnimation = unit.Wings == null ? unit.animationRunner.evasionAnimationName : "evasion_fly";

                var flayDistance = 3f;
                // heroView must already be set by ProcessHeroView. Base dash distance is 3 plus
                // the first FlyDistance stat on equipped wings.
                var itemWings = heroView.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);
                if (itemWings != null)
                {
                    foreach (var stat in itemWings.baseItem.stats)
                    {
                        if (stat.id == InvStat.Identifier.FlyDistance)
                        {
                            flayDistance += stat.amount;
                            break;
                        }
                    }
                }

                var animationRunner = unit.animationRunner;
                if (animationRunner.HasAnimation(rollAnimation))
                {
                    // Relink speed
                    if (Hero.Is(unit) || unit.noobMode)
                    {
                        float animationDuration = animationRunner.AnimationDuration(rollAnimation);
                        // Fits the animation to the dash: distance 3, agent speed 4 and default
                        // speed 4 give 3 / 12 = 0.25 s, so a 0.5 s clip plays at speed 2. The
                        // speed buff lasts exactly that long.
                        float moveDuration = flayDistance / (unit.navMeshAgent.speed + unit.defaultUnitSpeed * 2);
                        animationRunner.animation[rollAnimation].speed = animationDuration / moveDuration;
                        Buff.AddBuff(unit, new SpeedBuff(unit, moveDuration, 2f, new StatsBonus(0, 0, 0, unit.BaseStats.def, unit.BaseStats.con, 0, 0)));


                        unit.PlayAnimation(rollAnimation);
                        if (unit.Wings == null)
                            unit.HideWeapon();
                        // Ends the dash after the computed time even if the destination has not
                        // been reached.
                        Invoke("EvasionRollFinished", moveDuration);
                    }
                    else
                    {
                        // Other units just run, and evasion ends only when the arrival check below
                        // succeeds.
                        unit.PlayRunAnimationAction().Perform();
                    }
                }
                else
                {
                    unit.PlayRunAnimationAction().Perform();
                }

                // The direction comes from the OnEvasion event data pushed by Evasion and is
                // scaled by the dash distance.
                var destination = (Vector3)stateMachine[FiniteStateMachineList.StateDataID.EvasionDirection] * flayDistance + transform.position;
                unit.SetDestinationCorrected(destination);
            }))
            .AddCurrentActions(new FiniteStateMachineList.DelegateAction(() =>
            {
                if (unit.Arrived().Test())
                    stateMachine.PushEvent(FiniteStateMachineList.EventID.OnEvasionStop);
            }))
            .AddExitActions(unit.StopUnitAction(),
                new FiniteStateMachineList.DelegateAction(() =>
                {
                    // Cancels a pending roll-finished callback so it cannot push OnEvasionStop
                    // after the state is already left.
                    CancelInvoke("EvasionRollFinished");
                    unit.ShowWeapon();
                    stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnClick);
                }));

        var toEvasion = FiniteStateMachineList.TransitionEvent
            .ToStateOnEvents(evasionState, FiniteStateMachineList.TransitionID.toEvasion, FiniteStateMachineList.EventID.OnEvasion);

        // OnEvasionStop always returns the unit to Idle.
        var toEvasionShop = FiniteStateMachineList.TransitionEvent.ToStateOnEvents(idleState, FiniteStateMachineList.TransitionID.toEvasionShop, FiniteStateMachineList.EventID.OnEvasionStop);

        stateMachine.AddStates(evasionState).AddEventTransitions(toEvasion, toEvasionShop);
    }

    private void EvasionRollFinished()
    {
        stateMachine.PushEvent(FiniteStateMachineList.EventID.OnEvasionStop);
        unit.ShowWeapon();
    }

    /// <summary>
    /// Returns true without charging mana if already evading; returns false when mana is short. Any
    /// earlier queued OnEvasion is cleared, so only the newest direction is used.
    /// </summary>
    private bool Evasion(Vector3 position)
    {
        if (unit == null)
            return false;

        if (unit.InState(FiniteStateMachineList.StateId.Evasion))
            return true;

        if (unit.Mana < EvasionManaCost)
            return false;

        unit.Mana -= EvasionManaCost;

        var direction = (position - transform.position).normalized;
        stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnEvasion);
        stateMachine.PushEvent(FiniteStateMachineList.EventID.OnEvasion, FiniteStateMachineList.StateDataID.EvasionDirection, direction);

        return true;
    }

    /// <summary>
    /// Lets outside code end an evasion through the same stop event.
    /// </summary>
    public void EvasionStop()
    {
        stateMachine.PushEvent(FiniteStateMachineList.EventID.OnEvasionStop);
    }

    // die

    private void Died()
    {
        // Clears the target, removes the evasion transition so a dead unit cannot dash, then
        // announces the death.
        unit.ChangeTargetOn(null);
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toEvasion);
        DelegateNotificationCenter.DefaultCenter.PostNotification(unit, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
    }

    /// <summary>
    /// Percent is a fraction of max HP, capped at max: for max 200, Hp 150 and 0.5, the result is
    /// min(200, 250) = 200. Dead units are untouched.
    /// </summary>
    public void HealPercent(float percent)
    {
        if (unit.IsDead)
            return;

        var maxHp = unit.BaseStats.hp;
        unit.Hp = Mathf.Min(maxHp, unit.Hp + maxHp * percent);
    }

    /// <summary>
    /// Same cap rule as HealPercent, applied to mana.
    /// </summary>
    public void RestoreManaPercent(float percent)
    {
        if (unit.IsDead)
            return;

        var maxMana = unit.BaseStats.mp;
        unit.Mana = Mathf.Min(maxMana, unit.Mana + maxMana * percent);
    }

    /// <summary>
    /// A Party unit attacks Enemy units, and any other type attacks Party. Copies skill levels into
    /// the first three specials, so unit.specials must hold at least three.
    /// </summary>
    public void ProcessHeroView(HeroView heroView, UnitType type = UnitType.Party)
    {
        this.heroView = heroView;
        unit.type = type;
        _attackType = type == UnitType.Party ? UnitType.Enemy : UnitType.Party;
        Inventory.UpdateEquipment(heroView.HeroInventory, unit);
        unit.name = String.Format(@"{0} {1}", unit.GetHeroType(), heroView.AccountId);
        unit.SetLevel(heroView.Level);
        for (int i = 0; i < 3; ++i)
            unit.specials[i].level = heroView.GetSkillLevel(i);
    }
}
