/*
 * Makes a skeleton enemy back away from heroes that come too close and then turn and attack. On
 * the master client, OnPhotonInstantiate adds a RunAway state to the existing state machine, plus
 * transitions from Idle into it and back. While RunAway is active, AttackAction runs every frame.
 * It keeps steering away from the target until the run lasts longer than runAwayDuration or a hero
 * gets very close. Then it locks an attack and tells the other clients. The runAwayStartTime and
 * isAttack fields carry this between the state's entry actions, its per-frame action and the
 * transitions.
 */
using UnityEngine;
using FiniteStateMachineList;
using HutongGames.PlayMaker;
using Common;
using Common.BundleOperator;
using Obravel.Extentions;
using Obravel.Extentions.Unity3d;

public class NetworkSkeletonEnemy : MovingNetworkBoss
{
    /// <summary>
    /// Set once a run-away turns into an attack. While it is true AttackAction returns at once, and
    /// only the RunAway entry action sets it back to false.
    /// </summary>
    protected bool isAttack;
    public float safeRange = 4f;
    public float closeRange = 2f;
    public float runAwayDuration = 3f;
    public float runAwayAcceleration = 1.5f;
    /// <summary>
    /// float.MaxValue makes Time.time - runAwayStartTime hugely negative, so the timeout check in
    /// AttackAction cannot pass until the RunAway entry action stores the real start time.
    /// </summary>
    private float runAwayStartTime = float.MaxValue;

    /// <summary>
    /// Per-frame action of the RunAway state; only the master client decides anything here.
    /// </summary>
    private void AttackAction()
    {
        if (isAttack)
        {
            return;
        }

        if (PhotonNetwork.isMasterClient)
        {
            float distanceToHero;
            var nearestHero = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distanceToHero);

            // With the defaults (runAwayDuration 3, closeRange 2), the skeleton attacks after
            // running for more than 3 seconds, or at once when a hero is nearer than 1 unit.
            if (Time.time - runAwayStartTime > runAwayDuration || distanceToHero < closeRange / 2f)
            {
                ChangeTargetOn(nearestHero);
                // Putting the sentinel back stops the timeout from firing again before the next
                // entry into RunAway.
                runAwayStartTime = float.MaxValue;
                isAttack = true;
                navMeshAgent.Stop();
                RotateToTargetAction().Perform();
                // Random.Range with ints excludes the upper bound, so with attacksCount 3 this
                // gives 1, 2 or 3.
                attack = UnityEngine.Random.Range(0, attacksCount) + 1;
                // Other clients get position, rotation and the chosen attack number, so they play
                // the same attack from the same pose.
                photonView.RPC("NetworkStartAttack", PhotonTargets.Others, transform.position, transform.rotation, this.attack);
                return;
            }

            if (HasTarget())
            {
                // The unit vector points from the target to the skeleton. The destination is 10
                // units further along it, passed through SetDestinationCorrected.
                var direction = Vector3.Normalize(transform.position - TargetEnemy.transform.position);
                SetDestinationCorrected(direction * 10f + transform.position);
            }
        }
    }

    /// <summary>
    /// Empty override with no base call, so the base Awake does not run for this unit.
    /// </summary>
    protected override void Awake()
    {
    }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        State idleState = stateMachine.GetStateByName(StateId.Idle);
        if (PhotonNetwork.isMasterClient)
        {
            // The RunAway state and both of its transitions are built only on the master client.
            State runAwayState = State.WithName(StateId.RunAway).AddEntryActions(this.PlayAnimationAction(animationRunner.runAnimationName)).
                AddEntryActions(new DelegateAction(() =>
                {
                    if (PhotonNetwork.isMasterClient)
                    {
                        runAwayStartTime = Time.time;
                    }

                    isAttack = false;
                    // The entry multiplies the speed and the exit divides it by the same factor.
                    // With 1.5 and a speed of 4, the speed is 6 while fleeing and 4 again
                    // afterwards, so the two actions must stay paired.
                    navMeshAgent.speed *= runAwayAcceleration;
                })).AddCurrentActions(new DelegateAction(() =>
                                                        {
                                                            AttackAction();
                                                        })).AddExitActions(this.DeleteArrowAction()).
                                                        AddExitActions(new DelegateAction(() =>
                {
                    navMeshAgent.speed /= runAwayAcceleration;
                    navMeshAgent.Stop();
                }));
            // Fires when a hero is inside closeRange and the corrected flee point gives enough
            // room. It also retargets that hero as a side effect.
            Transition idleToRunAwayState = Transition.ToState(runAwayState, TransitionID.idleToRunAway).
                WithCondition(new DelegateCondition(() => {
                    float distanceToHero;
                    var nearestHero = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distanceToHero);

                    if (nearestHero != null && distanceToHero < this.closeRange)
                    {
                        this.ChangeTargetOn(nearestHero);
                        var directionToRunAway = Vector3.Normalize(transform.position - nearestHero.transform.position);
                        var runAwayPosition = this.CorrectDestination(directionToRunAway * 10f + transform.position);
                        Debug.DrawLine(transform.position, runAwayPosition, Color.red, 1f);

                        // Flee distance plus hero distance must exceed 1.2 × closeRange (2.4 by
                        // default). For example, a hero at 1.5 with a corrected flee point 0.5
                        // away gives 2.0, so the skeleton stays in Idle.
                        if ((runAwayPosition - transform.position).magnitude + distanceToHero > closeRange * 1.2f)
                        {
                            return true;
                        }
                    }
                    return false;
                }));
            idleState.AddTransitionsBefore(idleToRunAwayState);
            Transition runAwayToIdleState = Transition.ToState(idleState, TransitionID.runAwayToIdle).WithCondition(new DelegateCondition(() =>
                {
                    // Leaves RunAway when there is no target, the target is beyond safeRange (4 by
                    // default), or the agent is within 0.2 of its destination.
                    if (!HasTarget() || Vector3.Distance(this.TargetEnemy.transform.position, transform.position) > this.safeRange || this.navMeshAgent.remainingDistance < .2f)
                    {
                        // The transition id is sent as a byte, so other clients push the same
                        // state-machine event.
                        this.photonView.RPC("NetworkPushEvent", PhotonTargets.Others, (byte)TransitionID.runAwayToIdle, new object[0]);
                        return true;
                    }
                    return false;
                }));
            runAwayState.AddTransitionsAfter(runAwayToIdleState);
        }

        // Both branches set the run animation to 1.5× speed. The attack1 speed differs: 0.75 for
        // ArmoredSkeleton, otherwise 0.5, and the second branch sets it only if that clip exists.
        if (mobType == Common.Types.MobType.ArmoredSkeleton)
        {
            animationRunner.animation["attack1"].speed = 0.75f;
            animationRunner.animation[animationRunner.runAnimationName].speed = 1.5f;
        }
        else
        {
            if (animationRunner.HasAnimation("attack1"))
            {
                animationRunner.animation["attack1"].speed = 0.5f;
            }
            animationRunner.animation[animationRunner.runAnimationName].speed = 1.5f;
        }
    }

    protected override Special ChooseSpecial(ref int param)
    {
        return null;
    }
}
