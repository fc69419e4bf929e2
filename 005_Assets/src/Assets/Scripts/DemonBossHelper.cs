/*
 * Drives a demon boss's combat on top of the shared enemy state machine: a hook added to the run
 * state sometimes picks a unit at a distance and starts a jump special, attack start picks a
 * weighted special or falls back to a plain attack, and animation events apply damage, arm or
 * disarm weapons, spawn effects and move the boss during the jump. Init must run before the run
 * state is used. The jump target is kept in one static field, written when the jump is chosen and
 * read when the "StartJump" event fires; every demon boss shares that field.
 */
using UnityEngine;
using System;
using Obravel.Common;
using Obravel.Extentions;
using State = FiniteStateMachineList.State;
using StateId = FiniteStateMachineList.StateId;
using StateAction = FiniteStateMachineList.StateAction;
using Condition = FiniteStateMachineList.Condition;
using Transition = FiniteStateMachineList.Transition;
using TransitionID = FiniteStateMachineList.TransitionID;
using DelegateAction = FiniteStateMachineList.DelegateAction;
using DelegateCondition = FiniteStateMachineList.DelegateCondition;
using StateActionDelegate = FiniteStateMachineList.StateActionDelegate;
using ConditionDelegate = FiniteStateMachineList.ConditionDelegate;
using Obravel.Common.Unity3d;
using Obravel.Extentions.Unity3d;
using Obravel.Storage;

public static class DemonBossHelper
    {
        /// <summary>
        /// Written by the run-state hook just before the jump special starts, and read by the
        /// "StartJump" animation event as the point to move to.
        /// </summary>
        private static Vector3 jumpToPosition;

        /// <summary>
        /// Adds a per-update action to the run state and lets a running special be cut off by
        /// another special.
        /// </summary>
        public static void Init(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            baseEnemy.stateMachine.GetStateByName(StateId.Run)
                .AddCurrentActions(
                    new DelegateAction(() =>
                    {
                        // Only the local game or the network master rolls. On each pass there is
                        // about a 10% chance (a roll above 0.9) of trying a jump.
                        if (IsNotNetworkOrIsMasterClient(boss) && UnityEngine.Random.Range(0f, 1f) > 0.9f)
                        {
                            // The arguments 5 and 7 set the distance band to search for targets.
                            var units =
                                UnitCollection.FindEnemiesInRangeFromTo(baseEnemy, baseEnemy.transform.position,
                                    5f, 7f);

                            if (units.Count > 0)
                            {
                                baseEnemy.ChangeTargetOn(
                                    units.RandomElement());

                                jumpToPosition = baseEnemy.TargetEnemy.transform.position;

                                // The height difference is dropped so the boss only turns around
                                // the vertical axis. A zero direction is skipped because
                                // LookRotation cannot build a rotation from it.
                                Vector3 dir = jumpToPosition - baseEnemy.transform.position;
                                dir.y = 0;

                                if (dir != Vector3.zero)
                                {
                                    iTween.RotateTo(baseEnemy.gameObject,
                                        iTween.Hash("rotation", Quaternion.LookRotation(dir).eulerAngles, "time",
                                            0.1f));
                                }

                                baseEnemy.Special(SpecialID.JumpSpecial);
                            }
                        }
                    })
                );

            // Lets the jump started by the hook interrupt a special that is already playing.
            baseEnemy.allowSpecialInterruptBySpecial = true;
        }

        public static void Start(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            //nothing
        }

        /// <summary>
        /// Matches the current special to its animation clip. Any other special plays no animation
        /// here.
        /// </summary>
        public static void StartSpecial(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            if (baseEnemy.IsCurrentSpecial(SpecialID.Fling))
            {
                baseEnemy.PlayAnimation("attackRange2");
            }
            else if (baseEnemy.IsCurrentSpecial(SpecialID.JumpSpecial))
            {
                baseEnemy.PlayAnimation("attackRange1");
            }
            else if (baseEnemy.IsCurrentSpecial(SpecialID.ExplosionSpecial))
            {
                baseEnemy.PlayAnimation("attackSpecial1");
            }
            else if (baseEnemy.IsCurrentSpecial(SpecialID.Spike))
            {
                baseEnemy.PlayAnimation("attackSpecial2");
            }
        }

        /// <summary>
        /// When ChooseSpecial finds nothing, an error is logged and the boss plays a plain numbered
        /// attack instead.
        /// </summary>
        public static void StartAttack(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            baseEnemy.RotateToTargetAction().Perform();

            var special = ChooseSpecial(baseEnemy, boss);
            if (special == null)
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Special not started for boss: {0}.",
                    baseEnemy.name);
                baseEnemy.attack = ChooseAttack(baseEnemy, boss);

                PerformAttack(baseEnemy, boss);
            }
            else
            {
                baseEnemy.Special(special);
            }
        }

        /// <summary>
        /// Picks a random enemy within attack range as the target, then does a weighted roll over
        /// the specials, skipping JumpSpecial, which only the run hook starts. The rates add up in
        /// list order, and the first special whose running total is above the roll wins. With rates
        /// 0.3 and 0.5 and a roll of 0.6, the totals are 0.3 and then 0.8, so the second special is
        /// chosen. A roll of 0.9 gets past both, and null is returned. It also returns null when no
        /// enemy is in range.
        /// </summary>
        public static Special ChooseSpecial(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            var units = UnitCollection.FindEnemiesInRange(baseEnemy, (float) baseEnemy.attackRange);

            if (units.Count > 0)
            {
                baseEnemy.ChangeTargetOn(
                    units.RandomElement());
                
                baseEnemy.RotateToTargetAction().Perform();
                double rnd = CustomRandom.RandomRange();
                float currRate = 0;

                foreach (var special in baseEnemy.specials)
                {
                    if (special.Id == SpecialID.JumpSpecial)
                    {
                        continue;
                    }
                    currRate = currRate + special[SpecialParameterType.rate];
                    if (rnd < currRate)
                    {
                        return special;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns attack number 1 or 2. Above 75% HP, attack 1 is picked with probability 0.9. At
        /// or below 75%, each has 0.5, and the knockback power is 30 instead of 1. That power is
        /// written to the enemy only for a networked boss.
        /// </summary>
        private static int ChooseAttack(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            float hp = baseEnemy.HpPercent;
            float attackProbability;
            float knockBackPower = 0;

            if (hp > 0.75)
            {
                knockBackPower = 1f;
                attackProbability = 0.9f;
            }
            else
            {
                knockBackPower = 30f;
                attackProbability = 0.5f;
            }

            if (boss.IsNetwork)
            {
                baseEnemy.knockBackPower = knockBackPower;
            }

            return CustomRandom.RandomRange() < attackProbability ? 1 : 2;
        }

        /// <summary>
        /// Returns true when the event name is handled, and false for any other name so the caller
        /// can deal with it.
        /// </summary>
        public static bool OnAnimationEvent(BaseEnemy baseEnemy, IDemonBoss boss, string eventName)
        {
            switch (eventName)
            {
                case "ApplyDamage":

                    if (baseEnemy.InState(StateId.Special))
                    {
                        // Fling deals damage through the boss's weapons, using the special's
                        // damage and knockback values, and stays armed until "AttackFinished".
                        if (baseEnemy.IsCurrentSpecial(SpecialID.Fling))
                        {
                            foreach (DemonBossWeapon weapon in boss.Weapons) {
                                weapon.Activate(baseEnemy, baseEnemy.CurrentSpecial[SpecialParameterType.damageMultiplier], baseEnemy.CurrentSpecial[SpecialParameterType.knockback]);
							}
                        }
                        else if (baseEnemy.IsCurrentSpecial(SpecialID.ExplosionSpecial))
                        {
                            // The explosion hits enemies within the special's own range parameter
                            // that are inside the attack sector, then spawns a trap spawner.
                            foreach (BaseUnit unit in UnitCollection.FindEnemiesInRange(
                                baseEnemy,
                                baseEnemy.CurrentSpecial[SpecialParameterType.range])
                            ) {
                                     if (!baseEnemy.InAttackSector(unit.transform.position, baseEnemy.attackAngle)) {
                                         continue;
                                     }

                                     baseEnemy.ApplyDamageOnUnit(unit, baseEnemy.CurrentSpecial[SpecialParameterType.knockback], baseEnemy.CurrentSpecial[SpecialParameterType.damageMultiplier]);
                            }

                            InstanceTrapTornado(boss.TrapSpawnerPrefab);
                        }
                        else
                        {
                            // Every other special, such as JumpSpecial or Spike, hits enemies
                            // within the normal attack range and sector, then plays a ground crack
                            // effect.
                            foreach (BaseUnit unit in UnitCollection.FindEnemiesInRange(
                                baseEnemy,
                                (float) baseEnemy.attackRange)
                            ) {
                                     if (!baseEnemy.InAttackSector(unit.transform.position, baseEnemy.attackAngle)) {
                                         continue;
                                     }

                                     baseEnemy.ApplyDamageOnUnit(unit, baseEnemy.CurrentSpecial[SpecialParameterType.knockback], baseEnemy.CurrentSpecial[SpecialParameterType.damageMultiplier]);
                            }

                            if(baseEnemy.IsCurrentSpecial(SpecialID.JumpSpecial)){
                                AnimateCrack(boss.CrackEffectPrefab);
                            }else{
                                AnimateCrack(boss.CrackJumpEffectPrefab);
                            }
                        }
                    }
                    else
                    {
                        // Outside a special this is a plain attack, using the knockback power that
                        // ChooseAttack may have set.
                        baseEnemy.AttackEnemies(baseEnemy.knockBackPower, 1f);
                    }

                    break;
                case "AttackFinished":

                    // Weapons armed by Fling are disarmed before the special ends.
                    if (baseEnemy.IsCurrentSpecial(SpecialID.Fling))
                    {
                        foreach (DemonBossWeapon weapon in boss.Weapons) {
                            weapon.Deactivate();
                        }
                    }

                    baseEnemy.StopSpecial();

                    break;
                case "StartJump":

                    if (baseEnemy.IsCurrentSpecial(SpecialID.JumpSpecial))
                    {
                        // Moves the boss to the position saved when the jump was chosen, over 0.35
                        // seconds.
                        iTween.MoveTo(baseEnemy.gameObject,
                                                   iTween.Hash("position", jumpToPosition, "time", 0.35f));
                    }

                    break;
                default:
                    return false;
            }

            return true;
        }

        private static void PerformAttack(BaseEnemy baseEnemy, IDemonBoss boss)
        {
            // The attack number is added to the clip name, so attack 2 plays the base attack name
            // followed by "2".
            baseEnemy.PlayAnimation(baseEnemy.animationRunner.attackAnimationName + baseEnemy.attack);
        }

        private static bool IsNotNetworkOrIsMasterClient(IDemonBoss bearBoss) {
            return !bearBoss.IsNetwork || PhotonNetwork.isMasterClient;
        }

        /// <summary>
        /// Clones the given effect object, keeps the template's position and rotation, parents the
        /// clone under the dynamic object root, and starts its crack effect.
        /// </summary>
        private static void AnimateCrack(GameObject _crackEffect)
        {
            GameObject crackEffect = (GameObject) UnityEngine.Object.Instantiate(_crackEffect);
            crackEffect.SetActive(true);
            crackEffect.transform.position = _crackEffect.transform.position;
            crackEffect.transform.rotation = _crackEffect.transform.rotation;
            crackEffect.transform.parent = DynamicObjectController.DynamicObject;

            GroundCrackEffect groundCrackEffect = crackEffect.GetComponent<GroundCrackEffect>();
            groundCrackEffect.PlayEffect();
        }

        /// <summary>
        /// Clones the trap spawner template, parents it under the dynamic object root and starts it
        /// spawning.
        /// </summary>
        private static void InstanceTrapTornado(GameObject trap)
        {
            GameObject spawner = (GameObject) UnityEngine.Object.Instantiate(trap);
            spawner.SetActive(true);
            spawner.transform.parent = DynamicObjectController.DynamicObject;
            
            DynamicTrapSpawner groundCrackEffect = spawner.GetComponent<DynamicTrapSpawner>();
            groundCrackEffect.StartSpawn();
        }
    }
