/*
 * Drives an ogre boss with three specials. RunSpecial is a charge that moves the ogre forward with
 * iTween and hits each enemy it passes once. The knockback special (attack_mace) hits enemies in
 * front and then chains straight into the mace special. The mace special (attack2) spawns a ground
 * crack and dust before damaging enemies. Animation events move each special through its steps.
 * ChooseSpecial makes a weighted random choice among the specials when an enemy is within
 * attackRange.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.BundleOperator;
using Obravel.Logger;
using Common;

public class OgreNetworkBoss : MovingNetworkBoss
{
    public GameObject crackedPrefab;
    public ParticleSystem maceSpecialDust;
    /// <summary>
    /// True from the StartRunAttack event until StopRunSpecial; the charge applies damage only
    /// while it is set.
    /// </summary>
    protected bool attackStarted;
    /// <summary>
    /// Enemies already hit during the current charge. StopRunSpecial clears it, so each enemy is
    /// hit at most once per charge.
    /// </summary>
    protected HashSet<BaseUnit> attackedUnits = new HashSet<BaseUnit>();
    protected bool isStun;

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);

        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.OgreBoss");
    }

    protected override void PerformSpecial()
    {
        // Runs every frame during a special, but only deals damage during an active charge.
        if (IsCurrentSpecial(SpecialID.RunSpecial) && attackStarted)
        {
            Transform trans = transform;
            Vector3 pos = trans.position;
            Vector3 forward = trans.forward;
            Vector3 right = trans.right;

            foreach (BaseUnit unit in UnitCollection.FindEnemiesInRange(this, CurrentSpecial[SpecialParameterType.range]))
            {
                if (!attackedUnits.Contains(unit))
                {
                    Vector3 enemyPos = unit.transform.position;
                    {
                        if (InAttackSector(enemyPos, attackAngle))
                        {
                            Vector3 heading = enemyPos - pos;
                            // This is the 2D cross product of forward and heading on the XZ plane.
                            // With forward (0,0,1) and an enemy at heading (1,0,0), the value is
                            // 1, so leftSide is true and the push direction is trans.right,
                            // driving that enemy further out to +x.
                            bool leftSide = -forward.x * heading.z + forward.z * heading.x > 0f;

                            ApplyDamageOnUnit(unit, CurrentSpecial[SpecialParameterType.knockback], leftSide ? right : -right, CurrentSpecial[SpecialParameterType.damageMultiplier]);
                            attackedUnits.Add(unit);
                        }
                    }
                }
            }
        }
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        RotateToTargetAction().Perform();

        if (IsCurrentSpecial(SpecialID.RunSpecial))
        {
            PlayAnimation("attack_taran");
        }
        else if (IsCurrentSpecial(SpecialID.knockback))
        {
            PlayAnimation("attack_mace");
        }
        else if (IsCurrentSpecial(SpecialID.mace))
        {
            PlayAnimation("attack2");
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}.", name);
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.knockback))
        {
            if (eventName == "ApplyDamage")
            {
                foreach (BaseUnit enemy in UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange))
                {
                    if (InAttackSector(enemy.transform.position, attackAngle))
                    {
                        ApplyDamageOnUnit(enemy, CurrentSpecial[SpecialParameterType.knockback], CurrentSpecial[SpecialParameterType.damageMultiplier]);
                    }
                }
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
                // Ending the knockback special immediately starts the mace special, so the two
                // always play in sequence.
                Special(SpecialID.mace);
            }
        }
        else if (IsCurrentSpecial(SpecialID.mace))
        {
            if (eventName == "ApplyDamage")
            {
                AnimateCrack();
                maceSpecialDust.Play();
                AttackEnemies(CurrentSpecial);
            }
            else if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
            else
            {
                base.OnAnimationEvent(eventName);
            }
        }
        else if (IsCurrentSpecial(SpecialID.RunSpecial))
        {
            if (eventName == "StartRunAttack")
            {
                attackStarted = true;
                float speed = CurrentSpecial[SpecialParameterType.speed];

                // The target point is speed × time ahead along forward, passed through
                // TraceToPoint. For example, speed 10 and time 1 aim 10 units ahead.
                Vector3 dest = transform.forward * speed * CurrentSpecial[SpecialParameterType.time] + transform.position;
                dest = TraceToPoint(dest);

                // Any earlier move tween is stopped first so two moves do not run at once.
                iTween.Stop(gameObject, "move");
                iTween.MoveTo(gameObject, iTween.Hash(
                    "position", dest,
                    "speed", speed,
                    "space", Space.World,
                    "easetype", iTween.EaseType.easeOutSine));
                // The end of the charge is timed from the traced distance. If the trace shortens
                // the 10 units to 6 at speed 10, StopRunSpecial runs after 0.6 seconds.
                float time = Vector3.Distance(transform.position, dest) / speed;

                // Cancelling first leaves only one StopRunSpecial call pending.
                CancelInvoke("StopRunSpecial");
                Invoke("StopRunSpecial", time);
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }

        else
        {
            base.OnAnimationEvent(eventName);
        }
    }

    protected void AnimateCrack()
    {
        GameObject crack = (GameObject)Instantiate(crackedPrefab);
        Vector3 position = transform.position;
        // The crack appears 1.5 units in front of the ogre and is parented under the shared
        // dynamic-object root.
        crack.transform.position = position + transform.forward * 1.5f;

        crack.transform.parent = DynamicObjectController.DynamicObject;
        GroundCrackEffect script = crack.GetComponent<GroundCrackEffect>();
        script.PlayEffect();
    }

    protected virtual void StopRunSpecial()
    {
        attackedUnits.Clear();
        iTween.Stop(gameObject, "move");
        attackStarted = false;
        StopSpecial();
    }

    protected override Special ChooseSpecial(ref int param)
    {
        if (UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange).Count > 0)
        {
            // Only runs when some enemy is in range; it re-targets the current TargetEnemy.
            ChangeTargetOn(this.TargetEnemy);

            Obravel.Logger.Log.i("ChooseSpecial " + name);

            RotateToTargetAction().Perform();

            // Cumulative weighted pick. With rates 0.3, 0.5 and 0.2 and a roll of 0.6, the border
            // goes 0.3 then 0.8, so the second special is returned. If the rates add up to less
            // than the roll, the loop ends and null is returned.
            float value = Random.value;
            float border = 0;
            foreach (Special special in specials)
            {
                border += special[SpecialParameterType.rate];
                if (value < border)
                {
                    return special;
                }
            }
        }
        return null;
    }
}
