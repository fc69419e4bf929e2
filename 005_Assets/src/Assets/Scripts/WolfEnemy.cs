/*
 * Wolf enemy that circles a nearby hero before leaping at it. Awake adds a CircleAroundEnemy state
 * that is entered from Idle or Run when the nearest hero is within circleRange. It removes the
 * direct idle-to-attack and run-to-attack transitions and randomizes circling direction, radius
 * and time for each wolf. Circling ends in the runAttack special, whose animation events keep the
 * wolf turned, jump it at the target, deal extra damage and finish the special.
 */
using System;
using UnityEngine;
using Obravel.Logger;

public class WolfEnemy : BaseEnemy
{
    public float circleRange = 4;
    public float circleRangeDelta = 1.0f;
    public float circleRunTime = 2.0f;
    /// <summary>
    /// Set to Time.time on entering the circle state and to MaxValue once the special starts, so
    /// the attack fires only once per entry.
    /// </summary>
    private float circleAroundStartTime = -1;
    private int randomRotation = 0;

    public WolfEnemy()
    {
        

    }

    protected override void Awake()
    {
        base.Awake();

        animationRunner.animation["runAttack"].speed = 1;

        var circleAroundState = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.CircleAroundEnemy).
            AddEntryActions(
            PlayRunAnimationAction(),
            new FiniteStateMachineList.DelegateAction(() =>
            {
                circleAroundStartTime = Time.time;                
            })
            ).
            AddCurrentActions(new FiniteStateMachineList.DelegateAction(() =>
            {
                // The runAttack special starts after circleRunTime seconds, or once the wolf
                // already stands on its corrected circle point.
                if (Time.time - circleAroundStartTime > circleRunTime)
                {
                    circleAroundStartTime = float.MaxValue;
                    Special(SpecialID.runAttack);
                }
                else if (HasTarget())
                {
                    Vector3 dir = transform.position - TargetEnemy.transform.position;
                    dir = dir.normalized * circleRange;
                    // The target-to-wolf offset, scaled to circleRange, is turned 10 degrees in
                    // the chosen direction. The destination therefore stays slightly ahead and
                    // leads the wolf around the target; with circleRange 4, the point is 4 units
                    // from the target.
                    Quaternion rot = Quaternion.AngleAxis(10.0f * randomRotation, Vector3.up);
                    dir = rot * dir ;
                    Vector3 correctedPoint = CorrectDestination(dir + TargetEnemy.transform.position);
                    
                    if (transform.position != correctedPoint)
                    {
                        SetDestinationCorrected(dir + TargetEnemy.transform.position);
                    }
                    else
                    {
                        circleAroundStartTime = float.MaxValue;
                        Special(SpecialID.runAttack);
                    }
                }
            })

            ).
            AddExitActions(StopUnitAction());

        var idleState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
        var runState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run);

        FiniteStateMachineList.Transition toCircleStateTransition = FiniteStateMachineList.Transition.ToState(circleAroundState, FiniteStateMachineList.TransitionID.toCircleAroundEnemy).
                WithCondition(new FiniteStateMachineList.DelegateCondition(() =>
                {
                    float distance;
                    BaseUnit target = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distance);
                    
                    if (target == null) return false;

                    if (distance < circleRange)
                    {
                        ChangeTargetOn(target);
                        return true;
                    }
                    
                    return false;
                }));

        FiniteStateMachineList.Transition toIdleStateTransition = FiniteStateMachineList.Transition.ToState(idleState, FiniteStateMachineList.TransitionID.circleToIdle).
                WithCondition(new FiniteStateMachineList.DelegateCondition(() => {
                    return !HasTarget();
                }));


        runState.AddTransitionsAfter(toCircleStateTransition);
        idleState.AddTransitionsAfter(toCircleStateTransition);
        circleAroundState.AddTransitionsAfter(toIdleStateTransition);

        // Without these removals, Idle and Run could attack directly and skip the circle.
        idleState.RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack);
        runState.RemoveTransition(FiniteStateMachineList.TransitionID.runToAttack);

        // Each wolf picks one of the two rotation directions; integer Random.Range(0, 2) yields 0
        // or 1.
        randomRotation = (UnityEngine.Random.Range(0, 2) == 0) ? 1 : -1;
        // With the defaults, the radius ends up between 3 and 5 and the circle time between 1 and
        // 3 seconds.
        circleRange += UnityEngine.Random.Range(-circleRangeDelta, circleRangeDelta);
        circleRunTime += UnityEngine.Random.Range(-1.0f, 1.0f);
    }
    private static float wolvesSoundDuration = 5.2f; //time से wolves.ogg
    /// <summary>
    /// Static, so all wolves share this timer and the howl plays at most once per 5.2 seconds,
    /// however many wolves spawn together.
    /// </summary>
    private static float wolvesSoundTimePlay = 0;

    protected override void Start() {
        base.Start();

        // Uses real time. For example, if the howl played at 10, a wolf starting at 14 stays
        // silent and one starting at 15.3 plays it again.
        if(Time.realtimeSinceStartup - wolvesSoundDuration > wolvesSoundTimePlay) {
            if (soundEffects != null) {
                soundEffects.PlaySFX("WolvesSFX");
                wolvesSoundTimePlay = Time.realtimeSinceStartup;
            } else {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No any SoundEffects component in wolf object.");
            }
        }
    }

    private bool beforeJump = false;

    protected override void StartSpecial()
    {
        base.StartSpecial();

        PlayAnimation("runAttack");
        // beforeJump keeps the wolf turned toward its target in PerformSpecial until the
        // JumpForward event launches it.
        beforeJump = true;
    }

    protected override void PerformSpecial()
    {        
        if (beforeJump)
        {
            RotateToTargetAction().Perform();
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        base.OnAnimationEvent(eventName);

        // Events are handled only while runAttack is the current special, and after the base
        // handler has run.
        if (IsCurrentSpecial(SpecialID.runAttack))
        {
            if (eventName == "ApplyExtraDamage")
            {
                AttackEnemies(knockBackPower, 2);
            }

            if (eventName == "JumpForward")
            {
                JumpToTarget(0, CurrentSpecial[SpecialParameterType.jumpTime], CurrentSpecial[SpecialParameterType.maxRange]);
                beforeJump = false;
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }        
    }    
}
