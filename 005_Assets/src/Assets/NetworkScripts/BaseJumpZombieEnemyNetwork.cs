/*
 * Networked jump-zombie boss that passes setup, special start, special choice and animation events
 * to JumpZombieEnemyHelper. It passes itself both as the unit and as the IJumpZombieEnemy state
 * holder. Animation events reach the base class only when the helper returns false, and IsNetwork
 * is fixed at true.
 */
using UnityEngine;

public class BaseJumpZombieEnemyNetwork : MovingNetworkBoss, IJumpZombieEnemy
{
    [HideInInspector]
    public bool IsJumpAllow { get; set; }

    [HideInInspector]
    public bool IsNetwork { get { return true; } }

    /// <summary>
    /// Public wrapper over the protected ChooseSpecial override, so outside callers get the
    /// helper's choice and its param value.
    /// </summary>
    public Special ChooseSomeSpecial(ref int par)
    {
        return ChooseSpecial(ref par);
    }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        JumpZombieEnemyHelper.Init(this, this);
        JumpZombieEnemyHelper.Start(this, this);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        JumpZombieEnemyHelper.StartSpecial(this, this);
    }

    protected override Special ChooseSpecial(ref int param)
    {
        return JumpZombieEnemyHelper.ChooseSpecial(this, this, ref param);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (JumpZombieEnemyHelper.OnAnimationEvent(this, this, eventName))
            return;
        base.OnAnimationEvent(eventName);
    }
}
