/*
 * Networked Taran boss that adds TaranBossHelper on top of BaseTaranEnemyNetwork. After the base
 * Photon setup it initializes the helper, and it passes special starts and animation events to the
 * helper with a true flag. Knockback and mace specials consume their animation events, and every
 * other special falls back to the base handler.
 */
using UnityEngine;
using Obravel.Logger;

public class BaseTaranBossNetwork : BaseTaranEnemyNetwork, ITaranBoss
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
        // Each read instantiates a new copy of crackedPrefab, so every caller gets a separate
        // object.
        get { return (GameObject)Instantiate(crackedPrefab); }
    }

    public float StartRunTime { get; set; }

    public float TimeToStartTaran { get; set; }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        TaranBossHelper.Init(this, this);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        TaranBossHelper.StartSpecial(this, this, true);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.knockback))
        {
            TaranBossHelper.OnAnimationEventKnockback(this, this, eventName, true);
            return;
        }
        
        if (IsCurrentSpecial(SpecialID.mace))
        {
            TaranBossHelper.OnAnimationEventMace(this, this, eventName, true);
            return;
        }
        
        base.OnAnimationEvent(eventName);
    }

    protected override Special ChooseSpecial(ref int param)
    {
        // A special is chosen only when at least one enemy is within attackRange of the boss's
        // position; otherwise the result is null.
        if (UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange).Count > 0)
        {
            Log.i("ChooseSpecial {0}", name);
            return TaranBossHelper.ChooseSpecial(this, this);
        }
        return null;
    }
}
