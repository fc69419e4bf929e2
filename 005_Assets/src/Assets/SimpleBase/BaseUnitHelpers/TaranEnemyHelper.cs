/*
 * Static routines shared by Taran enemies, which keep all run state on the ITaranEnemy passed in.
 * Init resets that state, adds a stun state and cancels any pending StopRunSpecial on death. In a
 * run, StartRunAttack tweens the unit forward and schedules StopRunSpecial for its arrival. While
 * the attack is started, PerformSpecialRunSpecial hits each enemy in range and sector once.
 * StopRunSpecial clears hits, halts the tween and stops the special. StopSpecialRunSpecial pushes
 * the stun event, and the StopSpecial animation event returns to Idle.
 */
using UnityEngine;
using Obravel.Logger;

/// <summary>
///     Helper class with stateless methods for Taran boss.
/// </summary>
public static class TaranEnemyHelper
{
    public static void Init(BaseUnit baseUnit, ITaranEnemy taranEnemy)
    {
        taranEnemy.AttackedUnits = new System.Collections.Generic.HashSet<BaseUnit>();
        taranEnemy.IsAttackStarted = false;
        taranEnemy.LastSpecialTime = 0.0f;
        taranEnemy.LastRunSpecialTime = 0.0f;
        
        // Make sure that run attacks coroutine is stopped when boss is Dead.
        //
        // If run attack has been started and boss has been killed before
        // it has reached its destination point it will run to this point.
        // To avoid this behaviour 'StopRunSpecial' coroutine stops on death state.
        baseUnit.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death).AddEntryActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(
            ()=>
            {
                // Only the authority, meaning a unit that is not networked or a master client,
                // cancels the pending invoke.
                if(IsNotNetworkOrIsMasterClient(taranEnemy))
                    baseUnit.CancelInvoke("StopRunSpecial");
            }
        ) });

        // The new stun state plays the stun animation on entry, again only on the authority.
        // OnStun enters it and OnIdleAfterStun returns to Idle.
        FiniteStateMachineList.State stunState = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.Stun).AddEntryActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(
            () =>
            {
                if (IsNotNetworkOrIsMasterClient(taranEnemy))
                    baseUnit.PlayAnimation(@"stun");
            }
        ) });
        FiniteStateMachineList.Transition toStun = FiniteStateMachineList.TransitionEvent.ToState(stunState, FiniteStateMachineList.TransitionID.toStun).OnEvents(FiniteStateMachineList.EventID.OnStun);
        FiniteStateMachineList.Transition toIdle = FiniteStateMachineList.TransitionEvent.ToState(baseUnit.stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle), FiniteStateMachineList.TransitionID.toIdleAfterStun).OnEvents(FiniteStateMachineList.EventID.OnIdleAfterStun);

        baseUnit.stateMachine.AddStates(stunState).AddEventTransitions(toStun, toIdle);
    }
    
    public static void PerformSpecialRunSpecial(BaseUnit baseUnit, ITaranEnemy taranBoss)
    {
        // No damage is dealt until the StartRunAttack event sets IsAttackStarted.
        if (!taranBoss.IsAttackStarted)
            return;
        Transform unitTransform = baseUnit.transform;
        Vector3 transformFoward = unitTransform.forward;
        Vector3 transformPosition = unitTransform.position;
        Vector3 transformRight = unitTransform.right;
        foreach (BaseUnit enemy in UnitCollection.FindEnemiesInRange(baseUnit, baseUnit.CurrentSpecial[SpecialParameterType.range]))
        {
            // AttackedUnits limits each enemy to one hit until StopRunSpecial clears the set.
            if (taranBoss.AttackedUnits.Contains(enemy))
                continue;

            Vector3 enemyPosition = enemy.transform.position;
            if (!baseUnit.InAttackSector(enemyPosition, baseUnit.attackAngle))
                continue;

            Vector3 directionToEnemy = enemyPosition - transformPosition;
            // Uses the sign of the XZ cross product. Forward (0,0,1) with an enemy offset of
            // (1,0,1) gives 1 > 0, so isLeft is true and transform.right is passed as the push
            // direction.
            bool isLeft = -transformFoward.x * directionToEnemy.z + transformFoward.z * directionToEnemy.x > 0;
            baseUnit.ApplyDamageOnUnit(enemy,
                (baseUnit.CurrentSpecial[SpecialParameterType.knockback]),
                isLeft ? transformRight : -transformRight,
                baseUnit.CurrentSpecial[SpecialParameterType.damageMultiplier]);
            taranBoss.AttackedUnits.Add(enemy);
        }
    }

    public static void StopSpecialRunSpecial(BaseEnemy baseUnit, ITaranEnemy taranEnemy)
    {
        // Stamps both the run and general special times around the OnStun event, which enters the
        // stun state added by Init.
        taranEnemy.LastRunSpecialTime = Time.time;
        baseUnit.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnStun);
        taranEnemy.LastSpecialTime = Time.time;
    }
    
    public static void StopSpecial(BaseUnit baseUnit, ITaranEnemy taranEnemy)
    {
        taranEnemy.LastSpecialTime = Time.time;
    }

    public static void StopRunSpecial(BaseEnemy baseUnit, ITaranEnemy taranEnemy)
    {
        // Resets per-run state so the next run can hit the same enemies again.
        taranEnemy.AttackedUnits.Clear();
        iTween.Stop(baseUnit.gameObject, "move");
        taranEnemy.IsAttackStarted = false;
        baseUnit.StopSpecial();
    }

    public static void OnRunSpecialAnimationEvent(BaseEnemy baseUnit, ITaranEnemy taranBoss, string eventName)
    {
        switch (eventName)
        {
            case @"StartRunAttack":
                if (!taranBoss.IsNetwork)
                    baseUnit.ChangeTargetOn(Hero.Unit);
                taranBoss.IsAttackStarted = true;
                float speed = baseUnit.CurrentSpecial[SpecialParameterType.speed];
                // The destination is forward by speed times time; for example, speed 8 and time
                // 1.5 gives a point 12 units ahead, which TraceToPoint may then shorten.
                Vector3 point = baseUnit.transform.forward * speed * baseUnit.CurrentSpecial[SpecialParameterType.time] + baseUnit.transform.position;
                point = baseUnit.TraceToPoint(point);
                iTween.Stop(baseUnit.gameObject, "move");
                iTween.MoveTo(baseUnit.gameObject,
                    iTween.Hash("position", point, "speed", speed, "space", Space.World, "easetype",
                        iTween.EaseType.easeOutSine));

                // Travel time is based on the traced distance, so a shortened path ends sooner;
                // for example, 6 units at speed 8 gives 0.75 s. Any earlier pending StopRunSpecial
                // is cancelled before rescheduling.
                float time = Vector3.Distance(baseUnit.transform.position, point)/speed;
                baseUnit.CancelInvoke("StopRunSpecial");
                baseUnit.Invoke("StopRunSpecial", time);
                break;
            case @"AttackFinished":
                baseUnit.StopSpecial();
                break;
        }
    }

    public static void OnAnimationEvent(BaseEnemy baseUnit, ITaranEnemy taranBoss, string eventName)
    {
        switch (eventName)
        {
            // This animation event ends the stun by pushing the return to Idle.
            case "StopSpecial":
                baseUnit.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnIdleAfterStun);
                break;
            case "AttackFinished":
                taranBoss.LastSpecialTime = Time.time;
                baseUnit.StopSpecial();
                break;
        }
    }

    private static bool IsNotNetworkOrIsMasterClient(ITaranEnemy taranEnemy)
    {
        return !taranEnemy.IsNetwork || PhotonNetwork.isMasterClient;
    }
}
