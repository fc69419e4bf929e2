/*
 * Makes a charging rhino enemy by forwarding its lifecycle hooks (spawn, Update, special start and
 * stop, charge stop, animation events) to RhinoEnemyHelper. It passes itself as both the unit and
 * the IRhinoEnemy that exposes the charge timing properties the helper reads and writes.
 */
using Common;
using UnityEngine;

public class RhinoNetworkEnemy : BaseTaranEnemyNetwork, IRhinoEnemy
{
    public float timeToStartCharge = 6f;
    public float runAttackDistance = 5f;
    
    [HideInInspector]
    public float LastTimeHeroInAR { get; set; }
    [HideInInspector]
    public float TimeToStartCharge
    {
        get { return timeToStartCharge; }
        set { timeToStartCharge = value; }
    }

    [HideInInspector]
    public float LastSpecialCooldown { get; set; }
    
    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        // Init is called before Start, right after the base spawn setup.
        RhinoEnemyHelper.Init(this, this);
        RhinoEnemyHelper.Start(this, this);
    }

    protected override void Update()
    {
        base.Update();
        RhinoEnemyHelper.Update(this, this);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        RhinoEnemyHelper.StartSpecial(this, this);
    }

    /// <summary>
    /// Public entry point to the protected ChooseSpecial. Because the call is virtual, on a
    /// RhinoNetworkBoss it reaches the boss override.
    /// </summary>
    public Special ChooseSomeSpecial(ref int par)
    {
        return ChooseSpecial(ref par);
    }

    protected override Special ChooseSpecial(ref int par)
    {
        return RhinoEnemyHelper.ChooseSpecial(this, this, ref par);
    }

    public override void StopSpecial()
    {
        // The helper runs before the base stops the special, while the special is still current.
        RhinoEnemyHelper.StopSpecial(this, this);
        base.StopSpecial();
    }

    protected override void StopRunSpecial()
    {
        base.StopRunSpecial();
        RhinoEnemyHelper.StopRunSpecial(this, this);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        RhinoEnemyHelper.OnAnimationEvent(this, this, eventName);
        base.OnAnimationEvent(eventName);
    }
}
