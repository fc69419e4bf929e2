/*
 * Network-spawned boss that runs each base-class step first, then hands setup and its special
 * attack to AcultistPriestEnemyHelper, passing itself in both roles. It reports itself as
 * networked and exposes its heal target and heal effect through properties.
 */
using UnityEngine;

public class AcultistPriestNetworkEnemy : MovingNetworkBoss, IAcultistPriestEnemy
{
    public BaseUnit healTarget;
    public ParticleSystem healEffect;

    [HideInInspector]
    public ParticleSystem HealEffect
    {
        get { return healEffect; }
    }

    [HideInInspector]
    public BaseUnit HealTarget
    {
        get { return healTarget; }
        set { healTarget = value; }
    }

    [HideInInspector]
    public bool IsNetwork { get { return true; } }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        AcultistPriestEnemyHelper.Init(this, this);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        AcultistPriestEnemyHelper.StartSpecial(this, this);
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        AcultistPriestEnemyHelper.PerformSpecial(this, this);
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        // Damage from any aggressor that is not an ArchmageNetworkBoss, including a null
        // aggressor, is replaced with 1, so a 50-point hit deals 1.
        if (!(aggressor is ArchmageNetworkBoss))
            damage = 1.0f;
        return base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
    }
}
