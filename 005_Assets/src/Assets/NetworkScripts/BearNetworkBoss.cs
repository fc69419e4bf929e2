/*
 * Networked bear boss that sets its localized nameplate and relies on BearBossHelper for setup,
 * special choice and animation events. It falls back to the base handler whenever the helper does
 * not consume an event.
 */
using UnityEngine;
using Common;

public class BearNetworkBoss : MovingNetworkBoss, IBearBoss
{
    [HideInInspector]
    public float AttackDelay { get; set; }

    [HideInInspector]
    public bool IsNetwork { get { return true; } }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.Bear");
        BearBossHelper.Init(this, this);
        BearBossHelper.Start(this, this);
    }

    protected override void StartSpecial()
    {
        // Turns to face the target before the base start runs, then plays attack1 or attack2 to
        // match the current special ID.
        RotateToTargetAction().Perform();
        base.StartSpecial();
        if(IsCurrentSpecial(SpecialID.Attack1))
            PlayAnimation("attack1");
        if (IsCurrentSpecial(SpecialID.Attack2))
            PlayAnimation("attack2");
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (BearBossHelper.OnAnimationEvent(this, this, eventName))
            return;
        base.OnAnimationEvent(eventName);
    }

    protected override Special ChooseSpecial(ref int param)
    {
        return BearBossHelper.ChooseSpecial(this, this, ref param);
    }
}
