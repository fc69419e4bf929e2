/// <summary>
/// Byte-sized identifiers for unit special attacks and abilities, starting from None at zero. The
/// values are implicit and follow declaration order. Inserting or reordering members therefore
/// shifts every later number, which matters wherever the byte value is stored or sent.
/// </summary>
public enum SpecialID : byte
{
    None,

    flyattack,

    massarrowattack,

    increasehpreg,

    superattack,

    increasedamage,

    fastattack,

    inflames,

    shieldattack,

    increasearmor,

    iceshards,

    giant,

    increasempreg,

    RunSpecial,

    knockback,

    mace,
    
    StompSpecial,

    StrongSpecial,
    
    MeleeSpecial,

    ToxicShoot,

    Attack1,
    
    Attack2,

    SpecialKillDebuff,

    SpecialHurtAll,

    FlightPhase,

    NormalMelee1,

    NormalRange1,

    SpecialMelee1,

    SpecialMelee2,

    SpecialRange1,

    HealSpecial,

    HealingSpecial,

    TargetShootSpecial,

    TeleportSpecial,

    ShootSpecial,

    JumpSpecial,

    ExplosionSpecial,

    AroundAttackSpecial,

    runAttack,
    
    HitSpecial,
    
    Fling,

    Spike,
}
