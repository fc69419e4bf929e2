/*
 * Networked mage Nazgul boss that acts only through two specials: its idle/run/attack transitions
 * are stripped at spawn. The teleport special moves it to another of the arena's mage positions.
 * It needs both damage taken since the last teleport and an expired cooldown. The shoot special
 * fires a fan of bullets at the nearest hero. Both cooldowns use SyncLifeTime, and bullets of one
 * volley share an id, so only the first hit per volley deals full damage.
 */
using System.Collections.Generic;
using UnityEngine;
using Obravel.Logger;
using Common;

public class MageNazgulBoss : MovingNetworkBoss
{
    /// <summary>
    /// Index into magePosition where the boss stands, copied from the special parameter when a
    /// teleport lands.
    /// </summary>
    private int currentPosIndex;
    /// <summary>
    /// Set by incoming damage and cleared when a teleport finishes, so each teleport needs a new
    /// hit after the previous one.
    /// </summary>
    private bool isTeleportAllow;
    private float lastShootSpecial;
    private float lastTeleportTime;
    private float mageBirthTime;
    private int currentProjectileId;

    private List<Transform> magePosition = new List<Transform>();

    /// <summary>
    /// Volley ids that have already landed a hit; later hits from the same volley are scaled to a
    /// quarter.
    /// </summary>
    private HashSet<int> hitProjectileId = new HashSet<int>();

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        mageBirthTime = Time.time;
        magePosition = (InfoGameManager.current as NazgulArenaGameManager).magePos;
        nickNamePanel.nickNameLabel.text = Language.Get("NPC:MageNazgulNickName");
        // SyncLifeTime is zero here, so the first shot waits a full cooldown. lastTeleportTime
        // stays 0, so the first teleport needs only the cooldown and a hit.
        lastShootSpecial = SyncLifeTime;

        // Removes the transitions and transition events between idle, run and attack, leaving the
        // boss without those paths in its state machine.
        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle)
            .RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun)
            .RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack);
        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run)
            .RemoveTransition(FiniteStateMachineList.TransitionID.runToIdle)
            .RemoveTransition(FiniteStateMachineList.TransitionID.runToAttack);
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toAttack)
            .RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toRun)
            .RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toIdleAfterRun);
    }

    protected override Special ChooseSpecial(ref int param)
    {
        Special teleportSpecial = GetSpecialById(SpecialID.TeleportSpecial);
        // Teleport is checked first, so it takes priority when both specials are ready.
        if (SyncLifeTime - lastTeleportTime > teleportSpecial.cooldown && isTeleportAllow)
        {
            // Draws a random index from 0 to 3 that differs from the current one and hands it to
            // the special through param.
            do
            {
                // random position without current position
                param = UnityEngine.Random.Range(0, 4);
            } while (currentPosIndex == param);
            return teleportSpecial;
        }

        Special shootSpecial = GetSpecialById(SpecialID.ShootSpecial);
        if (SyncLifeTime - lastShootSpecial > shootSpecial.cooldown)
        {
            // The cooldown restarts even when no hero is found, so a failed search still waits a
            // full cooldown.
            lastShootSpecial = SyncLifeTime;
            BaseUnit target = null;
            float dist = float.MaxValue;
            foreach (var u in UnitCollection.GetUnitByType(UnitType.Hero))
            {
                var d = Vector3.Distance(u.transform.position, this.transform.position);
                if (d < dist)
                {
                    dist = d;
                    target = u;
                }
            }

            if (target != null)
            {
                ChangeTargetOn(target);
                // The target's PhotonView id is carried as the special parameter.
                param = target.GetComponent<PhotonView>().viewID;
                return shootSpecial;
            }
        }
        return null;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial(SpecialID.ShootSpecial))
            PlayAnimation("powerball");
        if (IsCurrentSpecial(SpecialID.TeleportSpecial))
            PlayAnimation("teleport1");
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        if (IsCurrentSpecial(SpecialID.ShootSpecial))
            RotateToTargetAction().Perform();
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.ShootSpecial))
        {
            if (eventName == "CreateArrow")
            {
                _bulletObject = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
                if (_bulletObject != null)
                {
                    _bulletObject.transform.parent = arrowSpawnPosition.transform;
                    _bulletObject.transform.localPosition = Vector3.zero;
                    _bulletObject.transform.localRotation = Quaternion.identity;
                }
            }
            if (eventName == "ShootArrow")
            {
                if (_bulletObject != null)
                {
                    var bullet = _bulletObject.GetComponent<NazgulBullet>();
                    bullet.projectileId = currentProjectileId;
                    bullet.Shoot(this, false, TargetEnemy, OnArrowHit);
                    _bulletObject = null;

                    // Adds extra bullets beyond the first. With bulletsCount 3, i runs 1 and 2,
                    // rotating copies by 10 and 20 degrees about the vertical, for three bullets
                    // fanned to one side.
                    for (int i = 1; i < (int)CurrentSpecial[SpecialParameterType.bulletsCount]; i++)
                    {
                        var obj = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
                        if (obj == null)
                            continue;
                        obj.transform.parent = arrowSpawnPosition.transform;
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localRotation = Quaternion.identity;
                        obj.transform.RotateAround(obj.transform.position,Vector3.up, i * 10.0f);
                        bullet = obj.GetComponent<NazgulBullet>();
                        bullet.projectileId = currentProjectileId;
                        bullet.Shoot(this, false, TargetEnemy, OnArrowHit);
                    }

                    // Incremented after the whole volley, so every bullet in it shares one id.
                    currentProjectileId++;
                }
            }
            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
        else if (IsCurrentSpecial(SpecialID.TeleportSpecial))
        {
            if (eventName == "TeleportChangePosition")
            {
                // Reads the index ChooseSpecial stored as the parameter. An out-of-range index is
                // only logged, and the boss stays where it is.
                currentPosIndex = (int)stateMachine[FiniteStateMachineList.StateDataID.ParameterForSpecial];
                if (currentPosIndex < magePosition.Count)
                {
                    transform.position = magePosition[currentPosIndex].position;
                    PlayAnimation("teleport2");
                }
                else
                {
                    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Current position is not available: {0}, positions: {1}.", currentPosIndex, magePosition.Count);
                }
            }
            if (eventName == "AttackFinished")
            {
                // Clearing the flag means the next teleport needs fresh damage, and the teleport
                // cooldown restarts from now.
                isTeleportAllow = false;
                lastTeleportTime = SyncLifeTime;
                StopSpecial();
            }
        }
        else
        {
            base.OnAnimationEvent(eventName);
        }
    }

    protected override bool BaseApplyDamage(float damage, BaseUnit aggressor)
    {
        // Any damage call allows the next teleport, set before the base decides the outcome.
        isTeleportAllow = true;
        return base.BaseApplyDamage(damage, aggressor);
    }

    public override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        if (bullet is NazgulBullet)
        {
            float multiplier = 1.0f;
            int bulletId = ((NazgulBullet)bullet).projectileId;
            // The first hit of a volley passes the full str; later hits pass a quarter. For
            // example, str 40 gives 40 and then 10 for each further bullet of that volley.
            if (hitProjectileId.Contains(bulletId))
            {
                multiplier = 0.25f;
            }
            else
            {
                hitProjectileId.Add(bulletId);
            }
            ApplyDamageOnUnit(target, multiplier * FinalStats.str, GetSpecialById(SpecialID.ShootSpecial)[SpecialParameterType.knockback],
                GetSpecialById(SpecialID.ShootSpecial)[SpecialParameterType.damageMultiplier]);
        }
        else
        {
            base.OnArrowHit(target, bullet);
        }
    }

    /// <summary>
    /// Seconds since OnPhotonInstantiate ran on this client.
    /// </summary>
    private float SyncLifeTime
    {
        get
        {
            return Time.time - mageBirthTime;
        }
    }
}
