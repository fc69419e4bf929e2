/*
 * Runs a boss enemy's three special attacks: a charge (RunSpecial), a knockback swing and a mace
 * slam. Init hooks the Run state so that running longer than TimeToStartTaran seconds triggers the
 * charge. StartAttack picks a special by weighted random roll, StartSpecial plays that special's
 * animation, and the animation-event handlers apply damage and end it. The ITaranBoss holds shared
 * state (run start time, knockback flag, effects), and the run timing is only updated and acted on
 * offline or on the master client.
 */
using Condition = FiniteStateMachineList.Condition;
using ConditionDelegate = FiniteStateMachineList.ConditionDelegate;
using DelegateAction = FiniteStateMachineList.DelegateAction;
using DelegateCondition = FiniteStateMachineList.DelegateCondition;
using State = FiniteStateMachineList.State;
using StateAction = FiniteStateMachineList.StateAction;
using StateActionDelegate = FiniteStateMachineList.StateActionDelegate;
using StateId = FiniteStateMachineList.StateId;
using Transition = FiniteStateMachineList.Transition;
using TransitionID = FiniteStateMachineList.TransitionID;
using UpdateStateAction = FiniteStateMachineList.UpdateStateAction;
using UpdateStateDelegate = FiniteStateMachineList.UpdateStateDelegate;

using UnityEngine;
using Obravel.Common;
using Obravel.Extentions;
using Obravel.Operations;
using Obravel.Storage;
using Obravel.Common.Unity3d;
using Obravel.Extentions.Unity3d;

public static class TaranBossHelper
{
    public static void Init(BaseEnemy baseEnemy, ITaranBoss taranBoss)
    {
        // The charge fires once more than 4 seconds have passed since entering Run; StartRunTime
        // is reset on every entry.
        taranBoss.TimeToStartTaran = 4f;
        taranBoss.StartRunTime = 0f;

        baseEnemy.stateMachine.GetStateByName(StateId.Run)
            .AddEntryActions(
                new DelegateAction(() => {
                    if (IsNotNetworkOrIsMasterClient(taranBoss))
                    {
                        taranBoss.StartRunTime = Time.time;
                    }
                })
            )
            .AddCurrentActions(
                new DelegateAction(() => {
                    // Checked on each current-action tick, e.g. Run entered at 10.0 triggers the
                    // charge once Time.time exceeds 14.0.
                    if (IsNotNetworkOrIsMasterClient(taranBoss) &&
                        Time.time - taranBoss.StartRunTime > taranBoss.TimeToStartTaran) {

                        baseEnemy.Special(SpecialID.RunSpecial);
                    }
                })
            );
        baseEnemy.allowSpecialInterruptBySpecial = true;
    }

    public static void StartAttack(BaseEnemy baseEnemy, ITaranBoss taranBoss)
    {
        var special = ChooseSpecial(baseEnemy, taranBoss);
        if (special == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Special not started for boss: {0}.", baseEnemy.name);
        }
        else
        {
            baseEnemy.Special(special);
        }
    }

    public static Special ChooseSpecial(BaseEnemy baseEnemy, ITaranBoss taranBoss)
    {

        // The enemy turns to its target before the roll, as a side effect of choosing.
        double rnd = CustomRandom.RandomRange();
          baseEnemy.RotateToTargetAction().Perform();

        // Cumulative weights: with rates 0.3, 0.5, 0.2 and rnd 0.6, the sums 0.3 then 0.8 select
        // the second special. If rnd is not below the total of the rates, null is returned.
        float currRate = 0;
        foreach(Special special in baseEnemy.specials) {
            currRate = currRate + special[SpecialParameterType.rate];
            if(rnd < currRate) {
                return special;
            }
        }
        return null;
    }

    public static void StartSpecial(BaseEnemy baseEnemy, ITaranBoss taranBoss, bool isNetwork = false)
    {
        if (baseEnemy.IsCurrentSpecial(SpecialID.RunSpecial))
        {
            if (!isNetwork)
            {
                // Only offline does the charge retarget onto the hero; in network mode the
                // existing target is kept.
                baseEnemy.ChangeTargetOn(Hero.Unit);
            }

            if (baseEnemy.HasTarget())
            {
            // Faces the enemy along the vector from itself to its target before the charge
            // animation starts.
            baseEnemy.transform.rotation = Quaternion.LookRotation(baseEnemy.TargetEnemy.transform.position - baseEnemy.transform.position);
            }

            baseEnemy.PlayAnimation("attack_taran");
        }
        else if (baseEnemy.IsCurrentSpecial(SpecialID.knockback))
        {
            // Cleared before each swing so the follow-up charge depends only on hits from this
            // swing.
            taranBoss.KnockbackedHero = false;
            baseEnemy.PlayAnimation("attack_mace");
        }
        else if (baseEnemy.IsCurrentSpecial(SpecialID.mace))
        {
            baseEnemy.PlayAnimation("attack2");
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}.", baseEnemy.name);
        }                 
    }

    public static void OnAnimationEventKnockback(BaseEnemy baseUnit, ITaranBoss taranBoss, string eventName, bool isNetwork = false)
    {
        switch (eventName)
        {
            case "ApplyDamage":
                // Only units within attack range and inside the attack sector are damaged, each
                // with the special's knockback and damage multiplier.
                foreach (BaseUnit unit in UnitCollection.FindEnemiesInRange(baseUnit, (float)baseUnit.attackRange))
                {
                    if (!baseUnit.InAttackSector(unit.transform.position, baseUnit.attackAngle))
                    {
                        continue;
                    }

                    baseUnit.ApplyDamageOnUnit(unit, baseUnit.CurrentSpecial[SpecialParameterType.knockback], baseUnit.CurrentSpecial[SpecialParameterType.damageMultiplier]);
                    // In network mode any unit hit sets the flag; offline only a hit on the hero
                    // does.
                    if (isNetwork)
                    {
                        taranBoss.KnockbackedHero = true;
                    }
                    else
                    {
                        if (Hero.Is(unit))
                        {
                            taranBoss.KnockbackedHero = true;
                        }
                    }
                }

                break;
            case "AttackFinished":
                baseUnit.StopSpecial();
                // A swing that knocked back the hero chains straight into a charge after the
                // special stops.
                if (taranBoss.KnockbackedHero)
                {
                    baseUnit.Special(SpecialID.RunSpecial);
                }             
                break;
        }
    }

    public static void OnAnimationEventMace(BaseEnemy baseUnit, ITaranBoss taranBoss, string eventName, bool isNetwork = false)
    {
        switch (eventName)
        {
            case "ApplyDamage":
                // Crack and dust effects play at the moment damage is applied, then the current
                // special's attack is run.
                AnimateCrack(baseUnit, taranBoss);
                taranBoss.MaceSpecialDust.Play();
                baseUnit.AttackEnemies(baseUnit.CurrentSpecial);
                break;
            case "AttackFinished":
                baseUnit.StopSpecial();
                break;
        }
    }

    public static void AnimateCrack(BaseEnemy baseEnemy, ITaranBoss taranBoss)
    {
        var crackEffect = taranBoss.GetCrackEffect;
        var unitPos = baseEnemy.transform.position;

        // The crack is placed 1.5 units ahead of the enemy along its facing direction.
        crackEffect.transform.position = (unitPos + (baseEnemy.transform.forward * 1.5f));
        // Reparented under the dynamic object container, so the crack keeps its world position
        // rather than following the enemy.
        crackEffect.transform.parent = DynamicObjectController.DynamicObject;

        GroundCrackEffect groundCrackEffect = crackEffect.GetComponent<GroundCrackEffect>();
        groundCrackEffect.PlayEffect();
    }

    private static bool IsNotNetworkOrIsMasterClient(ITaranBoss taranEnemy) {
        // True when the boss is not networked or this client is the master client.
        return !taranEnemy.IsNetwork || PhotonNetwork.isMasterClient;
    }
}
