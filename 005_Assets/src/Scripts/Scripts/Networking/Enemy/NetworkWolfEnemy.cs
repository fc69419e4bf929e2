/*
 * Makes a wolf enemy circle its target and then leap at it. On spawn it removes the normal
 * idle-to-attack and run-to-attack transitions and adds a CircleAroundEnemy state. So on this
 * unit, attacks start through the circling branch. On the master client, ActionCircle steps the
 * wolf around the target each frame until circleRunTime passes or it cannot move, then starts the
 * runAttack special and tells the other clients. The special keeps the wolf facing its target
 * until the JumpForward animation event launches the jump.
 */
using UnityEngine;
using FiniteStateMachineList;
using HutongGames.PlayMaker;
using Common.BundleOperator;
using Obravel.Logger;
using Obravel.Common;

public class NetworkWolfEnemy : MovingNetworkBoss
{
    public float circleRange = 4f;
    public float circleRangeDelta = 1f;
    public float circleRunTime = 2f;
    /// <summary>
    /// Either 1 or -1, picked once on spawn; it sets whether the wolf circles one way or the other.
    /// </summary>
    private int randomRotation;
    /// <summary>
    /// Entry into the circle state sets this to the current time. float.MaxValue is stored once an
    /// attack is launched, so the timeout test cannot pass again.
    /// </summary>
    private float circleAroundStartTime = -1;
    private bool beforeJump;
    /// <summary>
    /// Static, so it is shared by every wolf. The pack sound plays at most once per
    /// wolvesSoundDuration seconds across all wolves together.
    /// </summary>
    private static float wolvesSoundTimePlay;
    private static float wolvesSoundDuration = 5.2f;

    protected override Special ChooseSpecial(ref int param)
    {
        return null;
    }
    
    protected void PlaySoundWolf()
    {
        // wolvesSoundTimePlay starts at 0, so no wolf plays the sound until realtimeSinceStartup
        // passes 5.2. After a play at 10.0, the next one can come after 15.2.
        if (Time.realtimeSinceStartup - wolvesSoundDuration > wolvesSoundTimePlay)
        {
            if (soundEffects != null)
            {
                soundEffects.PlaySFX("WolvesSFX");
                wolvesSoundTimePlay = Time.realtimeSinceStartup;
            }
            else
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No any SoundEffects component in wolf object.");
            }
        }
    }
    
    /// <summary>
    /// Runs every frame in the circle state on the master client only.
    /// </summary>
    private void ActionCircle()
    {
        if (Time.time - circleAroundStartTime > circleRunTime)
        {
            circleAroundStartTime = float.MaxValue;
            Special attackSpecial = GetSpecialById(SpecialID.runAttack);
            if (attackSpecial != null)
            {
                Special(SpecialID.runAttack);
                stateMachine[StateDataID.Special] = attackSpecial;
                photonView.RPC("NetworkStartSpecial", PhotonTargets.Others, transform.position, transform.rotation, attackSpecial.Id, 0);
            }
        }
        else if (HasTarget())
        {
            // The offset from target to wolf is scaled to circleRange. It is then rotated 10
            // degrees around the vertical axis in the randomRotation direction. The result is a
            // point on the circle a little ahead of the wolf's current angle.
            Vector3 direction = this.transform.position - this.TargetEnemy.transform.position;
            direction = direction.normalized * circleRange;

            Quaternion rotate = Quaternion.AngleAxis(10 * randomRotation, Vector3.up);

            direction = rotate * direction;

            Vector3 destination = CorrectDestination(direction + TargetEnemy.transform.position);

            // A corrected destination equal to the current position means the wolf cannot advance
            // around the circle.
            if (transform.position != destination)
            {
                SetDestinationCorrected(direction + TargetEnemy.transform.position);
            }
            else
            {
                // The special is stored in the state machine and the other clients are notified.
                circleAroundStartTime = float.MaxValue;
                Special attackSpecial = GetSpecialById(SpecialID.runAttack);
                if (attackSpecial != null)
                {

                    stateMachine[StateDataID.Special] = attackSpecial;
                    photonView.RPC("NetworkStartSpecial", PhotonTargets.Others, transform.position, transform.rotation, attackSpecial.Id, 0);
                }
            }
        }
    }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        PlaySoundWolf();
        // runAttack is set back to normal speed.
        this.animationRunner.animation["runAttack"].speed = 1f;

        State idleState = stateMachine.GetStateByName(StateId.Idle);
        State runState = stateMachine.GetStateByName(StateId.Run);
        // Removing these means idle and run no longer lead straight to an attack on this unit.
        idleState.RemoveTransition(TransitionID.idleToAttack);
        runState.RemoveTransition(TransitionID.runToAttack);

        State circleAround = State.WithName(StateId.CircleAroundEnemy)
            .AddEntryActions(this.PlayRunAnimationAction(), new DelegateAction(() =>
            {
                circleAroundStartTime = Time.time;
            }))
            .AddCurrentActions((new DelegateAction(() =>
            {
                if(PhotonNetwork.isMasterClient)
                    ActionCircle();
            })))
            .AddExitActions(new DelegateAction(() =>
            {
                if (PhotonNetwork.isMasterClient)
                {
                    navMeshAgent.Stop();
                }
            }));

        Transition idleToCircleAroundEnemyTransition = Transition.ToState(circleAround, TransitionID.toCircleAroundEnemy)
            .WithCondition(new DelegateCondition(() =>
            {
                float distanceToHero;
                var nearestHero = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Hero, out distanceToHero);

                // The isMasterClient check makes only the master take this transition. Other
                // clients follow through the NetworkPushEvent RPC below.
                if (PhotonNetwork.isMasterClient && distanceToHero < this.circleRange)
                {
                    this.ChangeTargetOn(nearestHero);
                    this.photonView.RPC("NetworkPushEvent", PhotonTargets.Others, (byte)TransitionID.toCircleAroundEnemy, new object[0]);
                    return true;
                }
                return false;
            }));

        Transition circleToIdleAroundEnemyTransition = Transition.ToState(idleState, TransitionID.circleToIdle)
            .WithCondition(new DelegateCondition(() =>
            {
                if (PhotonNetwork.isMasterClient && !HasTarget())
                {
                    this.photonView.RPC("NetworkPushEvent", PhotonTargets.Others, (byte)TransitionID.circleToIdle, new object[0]);
                    return true;
                }
                return false;
            }));

        // The same transition object is added to both Idle and Run, so the wolf can start circling
        // from either state.
        runState.AddTransitionsAfter(idleToCircleAroundEnemyTransition);
        idleState.AddTransitionsAfter(idleToCircleAroundEnemyTransition);
        circleAround.AddTransitionsAfter(circleToIdleAroundEnemyTransition);
        randomRotation = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;

        // The lambdas above read circleRange and circleRunTime when they run, so they see these
        // randomized values. With the defaults, the range ends up between 3 and 5 and the run time
        // between 1 and 3 seconds.
        circleRange += UnityEngine.Random.Range(-circleRangeDelta, circleRangeDelta);
        circleRunTime += UnityEngine.Random.Range(-1f, 1f);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        PlayAnimation("runAttack");
        // Cleared by the JumpForward event. Until then PerformSpecial keeps the wolf turned toward
        // its target.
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

        if (IsCurrentSpecial(SpecialID.runAttack))
        {
            if (eventName == "ApplyExtraDamage")
            {
                // Extra damage uses knockBackPower with a second argument of 2.
                AttackEnemies(knockBackPower, 2f);
            }

            if (eventName == "JumpForward")
            {
                // The jump length and reach come from the current special's jumpTime and maxRange
                // values.
                JumpToTarget(0, CurrentSpecial[SpecialParameterType.jumpTime], CurrentSpecial[SpecialParameterType.maxRange]);
                this.beforeJump = false;
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
    }
}
