using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An offline enemy with the taran (run-at-the-hero) special: the offline twin of BaseTaranEnemyNetwork,
/// driven by TaranEnemyHelper.
/// </summary>
public class BaseTaranBoss : BaseEnemy, ITaranEnemy
{
    private HashSet<BaseUnit> _attackedUnits = new HashSet<BaseUnit>();

    [HideInInspector]
    public HashSet<BaseUnit> AttackedUnits
    {
        get { return _attackedUnits; }
        set { _attackedUnits = value; }
    }

    [HideInInspector]
    public bool IsAttackStarted { get; set; }

    [HideInInspector]
    public float LastSpecialTime { get; set; }

    [HideInInspector]
    public float LastRunSpecialTime { get; set; }

    public bool IsNetwork { get { return false; } }

    protected override void Awake()
    {
        base.Awake();
        if (stateMachine != null)
            TaranEnemyHelper.Init(this, this);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial(SpecialID.RunSpecial))
            CancelInvoke("StopRunSpecial");
    }

    protected override void PerformSpecial()
    {
        if (IsCurrentSpecial(SpecialID.RunSpecial))
            TaranEnemyHelper.PerformSpecialRunSpecial(this, this);
    }

    public override void StopSpecial()
    {
        base.StopSpecial();
        if (IsCurrentSpecial(SpecialID.RunSpecial))
            TaranEnemyHelper.StopSpecialRunSpecial(this, this);
        else
            TaranEnemyHelper.StopSpecial(this, this);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.RunSpecial))
            TaranEnemyHelper.OnRunSpecialAnimationEvent(this, this, eventName);
        else
        {
            base.OnAnimationEvent(eventName);
            TaranEnemyHelper.OnAnimationEvent(this, this, eventName);
        }
    }

    protected virtual void StopRunSpecial()
    {
        TaranEnemyHelper.StopRunSpecial(this, this);
    }
}
