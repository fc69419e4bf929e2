/*
 * Skeleton enemy that keeps its distance from heroes. Awake adds a RunAway state to the base state
 * machine. Idle switches to it when the nearest hero is within closeRange and fleeing gains enough
 * room. It returns to Idle once the target is gone, beyond safeRange, or the agent has almost
 * arrived. While fleeing, the skeleton turns and attacks when the flight time runs out or a hero
 * gets very close. runAwayStartTime and isAttack are shared between the state's actions.
 */
using UnityEngine;
using Common.Types;

public class SkeletonEnemy : BaseEnemy
{
    /// <summary>
    /// Set once the skeleton turns to attack during RunAway, so the state's current action stops
    /// steering until the state is entered again.
    /// </summary>
    protected bool isAttack = false;
    public float safeRange = 4;
    public float closeRange = 2;
    public float runAwayDuration = 3;
    public float runAwayAcceleration = 1.5f;

    public SkeletonEnemy()
    {
        
    }

    /// <summary>
    /// MaxValue means no flight is being timed, so the elapsed-time check cannot fire.
    /// </summary>
    float runAwayStartTime = float.MaxValue;

    protected override void Awake()
    {
        base.Awake();

        FiniteStateMachineList.State idleState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);

        var runAwayState = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.RunAway).
                AddEntryActions(
                PlayAnimationAction(animationRunner.runAnimationName),
                new FiniteStateMachineList.DelegateAction(() =>
                                                          {
                                                              this.runAwayStartTime = Time.time;
                                                              this.isAttack = false;
                                                              // Speed is multiplied on entry and divided on exit:
                                                              // with 1.5, a speed of 4 becomes 6 and goes back to
                                                              // 4.
                                                              navMeshAgent.speed *= runAwayAcceleration;
                                                              RunAway();
                                                          })
                ).AddCurrentActions(new FiniteStateMachineList.DelegateAction(() =>
                                                                              {
                                                                                  if (this.isAttack)
                                                                                      return;

                                                                                  float dist;
                                                                                  BaseUnit target = UnitCollection.GetShortDistanceToUnit(this.transform.position, UnitType.Hero, out dist);

                                                                                  // Example: with closeRange 2 the skeleton stops to
                                                                                  // fight once a hero is under 1 unit away, or after
                                                                                  // runAwayDuration seconds of fleeing.
                                                                                  if (Time.time - runAwayStartTime > runAwayDuration || dist < closeRange / 2)
                                                                                  {
                                                                                      // Retargets the nearest hero, resets the timer,
                                                                                      // stops the agent, faces the target and attacks in
                                                                                      // place.
                                                                                      ChangeTargetOn(target);

                                                                                      this.runAwayStartTime = float.MaxValue;
                                                                                      this.isAttack = true;
                                                                                      navMeshAgent.Stop();
                                                                                      RotateToTargetAction().Perform();
                                                                                      StartAttack();
                                                                                  }
                                                                                  else
                                                                                  {
                                                                                      RunAway();
                                                                                  }
                                                                              })

                ).AddExitActions(
                                DeleteArrowAction(),
                               new FiniteStateMachineList.DelegateAction(() =>
                                 {
                                     navMeshAgent.speed /= runAwayAcceleration;
                                     navMeshAgent.Stop();
                                 }
                ));

        FiniteStateMachineList.Transition toIdleTransition = FiniteStateMachineList.Transition.ToState(idleState, FiniteStateMachineList.TransitionID.runAwayToIdle).
                WithCondition(new FiniteStateMachineList.DelegateCondition(() =>
                {
                    // HasTarget is checked first, so TargetEnemy is not read when there is no
                    // target.
                    return !HasTarget() || Vector3.Distance(TargetEnemy.transform.position, transform.position) > safeRange || navMeshAgent.remainingDistance < 0.2f;
                }));

        FiniteStateMachineList.Transition toRunAwayTransition = FiniteStateMachineList.Transition.ToState(runAwayState, FiniteStateMachineList.TransitionID.idleToRunAway).
                WithCondition(new FiniteStateMachineList.DelegateCondition(() =>
                {
                    float dist;
                    BaseUnit target = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out dist);

                    if (dist < closeRange)
                    {
                        ChangeTargetOn(target);
                        
                        // Aims 10 units straight away from the hero and corrects the point.
                        // Fleeing is chosen only if the reachable distance plus the current gap
                        // exceeds 1.2 times closeRange. For example, with closeRange 2 and a hero
                        // 1.5 away, the corrected point must be more than 0.9 units off.
                        Vector3 rotatedDistAway = Vector3.Normalize(transform.position - target.transform.position);
                        Vector3 rotatedPointAway = CorrectDestination(rotatedDistAway * 10 + transform.position);
                        // Draws the candidate escape line in the scene view for one second.
                        Debug.DrawLine(transform.position, rotatedPointAway, Color.red, 1);

                        if ((rotatedPointAway - transform.position).magnitude + dist > closeRange * 1.2f)
                        {
                            return true;
                        }
                        
                    }
                    return false;
                }));

        runAwayState.AddTransitionsAfter(toIdleTransition);
        idleState.AddTransitionsBefore(toRunAwayTransition);
    }
    protected override void Start()
    {
        base.Start();

        // attack1 speed is set only if that clip exists, while the run clip is assumed to exist.
        // ArmoredSkeletonEnemy overwrites both values after this runs.
        if (animationRunner.HasAnimation("attack1"))
            animationRunner.animation["attack1"].speed = 0.5f;
        animationRunner.animation[animationRunner.runAnimationName].speed = 1.5f;
        

    }

    private void RunAway()
    {
        if (HasTarget())
        {
            // Recomputed on every update of the state, so the flee direction follows a moving
            // target. Without a target, the current destination is kept.
            Vector3 rotatedDistAway = Vector3.Normalize(transform.position - TargetEnemy.transform.position);
            SetDestinationCorrected(rotatedDistAway * 10 + transform.position);
        }
     }

    private void OnGUI()
    {
        // Debug label showing the state machine, drawn only when enableLogging is on.
        if (enableLogging)
            GUI.Label(new Rect(100, 60, 500, 20), "Skeleton: " + stateMachine.ToString()); 
    }
}
