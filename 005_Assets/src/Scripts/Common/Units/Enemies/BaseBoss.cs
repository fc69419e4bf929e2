using UnityEngine;

/// <summary>
/// An offline taran boss with the knockback and mace specials: the offline twin of BaseTaranBossNetwork,
/// driven by TaranBossHelper. Its attacks are specials chosen by their rates.
/// </summary>
public class BaseBoss : BaseTaranBoss, ITaranBoss
{
    public GameObject crackedPrefab;
    public ParticleSystem maceSpecialDust;

    public bool KnockbackedHero { get; set; }

    public ParticleSystem MaceSpecialDust
    {
        get { return maceSpecialDust; }
    }

    public GameObject GetCrackEffect
    {
        get { return (GameObject)Instantiate(crackedPrefab); }
    }

    public float StartRunTime { get; set; }

    public float TimeToStartTaran { get; set; }

    protected override void Awake()
    {
        base.Awake();
        if (stateMachine != null)
            TaranBossHelper.Init(this, this);
    }

    protected override void StartAttack()
    {
        TaranBossHelper.StartAttack(this, this);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        TaranBossHelper.StartSpecial(this, this);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.knockback))
        {
            TaranBossHelper.OnAnimationEventKnockback(this, this, eventName);
            return;
        }

        if (IsCurrentSpecial(SpecialID.mace))
        {
            TaranBossHelper.OnAnimationEventMace(this, this, eventName);
            return;
        }

        base.OnAnimationEvent(eventName);
    }
}
