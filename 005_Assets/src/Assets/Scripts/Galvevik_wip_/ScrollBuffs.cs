using Common.Types;
using UnityEngine;

/// <summary>Adds defence for a while.</summary>
public class DefenceBuff : DurationBuff
{
    public DefenceBuff(BaseUnit unit, float defence, float duration)
        : base(unit, duration, "BuffDefenceFx", null, new StatsBonus(0, 0, 0, defence, 0, 0, 0))
    {
    }

    public override string IconSpriteName()
    {
        return "scroll_increasearmor";
    }
}

/// <summary>Deals more damage to and takes less damage from one kind of mob.</summary>
public class AntiMobBuff : DurationBuff
{
    private readonly MobType mobType;
    private readonly float attackIncrease;
    private readonly float defenceIncrease;

    public AntiMobBuff(BaseUnit unit, MobType mobType, float attackIncrease, float defenceIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath, StatsBonus bonus)
        : base(unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath, bonus)
    {
        this.mobType = mobType;
        this.attackIncrease = attackIncrease;
        this.defenceIncrease = defenceIncrease;
    }

    public MobType GetMobType
    {
        get { return mobType; }
    }

    bool IsMob(BaseUnit other)
    {
        var enemy = other as BaseEnemy;
        return enemy != null && enemy.mobType == mobType;
    }

    public override float ApplyOnAttack(BaseUnit target, float damage)
    {
        return IsMob(target) ? damage * attackIncrease : 0f;
    }

    public override float ApplyOnDefence(BaseUnit attacker, float damage)
    {
        return IsMob(attacker) ? damage * defenceIncrease : 0f;
    }

    public override string IconSpriteName()
    {
        return "scroll_antimob";
    }
}

/// <summary>The anti-mob scroll made against a boss.</summary>
public class AntiBossBuff : AntiMobBuff
{
    public AntiBossBuff(BaseUnit unit, MobType mobType, float attackIncrease, float defenceIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath, StatsBonus bonus)
        : base(unit, mobType, attackIncrease, defenceIncrease, duration, abilityAuraPrefabPath, targetAuraPrefabPath, bonus)
    {
    }

    public override string IconSpriteName()
    {
        return "scroll_antiboss";
    }
}

/// <summary>Multiplies the experience of the level; lasts to the level's end.</summary>
public class ExperienceBuff : Buff
{
    public readonly float multiplier;

    public ExperienceBuff(BaseUnit unit, float multiplier)
    {
        this.multiplier = multiplier;
    }

    public override string IconSpriteName()
    {
        return "scroll_wisdom";
    }
}

/// <summary>A fun scroll: an effect shown on the unit for a while.</summary>
public class FireworkFunBuff : DurationBuff
{
    public FireworkFunBuff(BaseUnit unit, float duration, string effectPrefabPath, Vector3 offset, Vector3 rotation)
        : base(unit, duration, null, null, null)
    {
        var prefab = (GameObject)Resources.Load(effectPrefabPath);
        if (prefab != null)
        {
            var fx = (GameObject)Object.Instantiate(prefab, unit.transform.position, unit.transform.rotation);
            fx.transform.parent = unit.transform;
            fx.transform.localPosition = offset;
            fx.transform.localRotation = Quaternion.Euler(rotation);
            effects.Add(fx);
        }
    }
}

/// <summary>A fun scroll: the hero runs faster for a while.</summary>
public class SuperspeedFun : SpeedBuff
{
    public SuperspeedFun(BaseUnit unit, int duration, int speedMultiplier, StatsBonus bonus, string effectPrefabPath)
        : base(unit, duration, speedMultiplier, bonus, effectPrefabPath)
    {
    }
}
