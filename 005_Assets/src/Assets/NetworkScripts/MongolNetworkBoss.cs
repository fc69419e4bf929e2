/*
 * Taran boss variant with a plain melee special that plays attack1, damages enemies on ApplyDamage
 * and stops on AttackFinished. Every other special goes to BaseTaranBossNetwork.
 */
using UnityEngine;
using Common;

public class MongolNetworkBoss : BaseTaranBossNetwork
{
    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.OgreMongolBoss");
    }

    protected override void StartSpecial()
    {
        // For melee, base.StartSpecial is skipped entirely, so none of the base start logic runs.
        if (IsCurrentSpecial(SpecialID.MeleeSpecial))
        {
            PlayAnimation("attack1");
        }
        else
        {
            base.StartSpecial();
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.MeleeSpecial))
        {
            if (eventName == "ApplyDamage")
            {
                AttackEnemies(CurrentSpecial);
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
}
