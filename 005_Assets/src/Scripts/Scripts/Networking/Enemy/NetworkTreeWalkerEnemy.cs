/*
 * Sets slower playback for the attack1 (0.8) and attack2 (0.65) clips on spawn. When a special
 * starts, it plays the clip whose name matches the current Attack1 or Attack2 special.
 */
using UnityEngine;
using FiniteStateMachineList;
using Common.BundleOperator;

public class NetworkTreeWalkerEnemy : NetworkBaseAttackBoss
{
    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        animationRunner.animation["attack1"].speed = 0.8f;
        animationRunner.animation["attack2"].speed = 0.65f;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (IsCurrentSpecial(SpecialID.Attack1))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial(SpecialID.Attack2))
        {
            PlayAnimation("attack2");
        }
    }
}
