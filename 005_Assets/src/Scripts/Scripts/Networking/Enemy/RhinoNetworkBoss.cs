/*
 * Adds stomp and other boss behaviour on top of the rhino enemy by forwarding each lifecycle hook
 * to RhinoBossHelper. It passes itself both as the unit and as the IRhinoBoss that holds the stomp
 * state properties. The helper is called after the base in StartSpecial and PerformSpecial, but
 * before the base in StopSpecial.
 */
using UnityEngine;
using Common;

public class RhinoNetworkBoss : RhinoNetworkEnemy, IRhinoBoss
{
    public ParticleSystem stompAttackEffect;
  
    [HideInInspector]
    public Transform BossStompTransform { get; set; }
    [HideInInspector]
    public bool IsStartStomp { get; set; }
    [HideInInspector]
    public float LastStompSpecial { get; set; }
    [HideInInspector]
    public ParticleSystem StompAttackEffect
    {
        get { return stompAttackEffect; }
    }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.RhinoBoss");
        RhinoBossHelper.Init(this, this);
    }

    protected override Special ChooseSpecial(ref int par)
    {
        // The boss helper chooses first; only when it returns null does the regular rhino enemy
        // choice run.
        Special s = RhinoBossHelper.ChooseSpecial(this, this, ref par);
        return s != null ? s : base.ChooseSpecial(ref par);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        RhinoBossHelper.StartSpecial(this, this);
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        RhinoBossHelper.PerformSpecial(this, this);
    }

    public override void StopSpecial()
    {
        RhinoBossHelper.StopSpecial(this, this);
        base.StopSpecial();
    }

    public override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        // The base OnArrowHit is not called; all arrow-hit handling goes through the helper.
        RhinoBossHelper.OnArrowHit(this, this, target, bullet);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        // Stomp animation events go only to the helper; every other special uses the base rhino
        // handling.
        if (IsCurrentSpecial(SpecialID.StompSpecial))
        {
            RhinoBossHelper.OnAnimationEventStompSpecial(this, this, eventName);
        }
        else
        {
            base.OnAnimationEvent(eventName);
        }
    }

    protected void StartStomp()
    {
        RhinoBossHelper.StartStomp(this, this);
    }

    protected void StopStompEffect()
    {
        RhinoBossHelper.StopStompEffect(this, this);
    }
}
