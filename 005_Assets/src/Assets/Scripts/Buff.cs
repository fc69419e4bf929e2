using System.Collections.Generic;
using Common.Types;
using UnityEngine;

/// <summary>
/// A timed or lasting change of a unit: stat bonuses (GetBonus), extra damage dealt or taken
/// (ApplyOnAttack/ApplyOnDefence) and its aura effects. A unit checks its buffs every frame (CheckBuffs):
/// a buff whose Update answers false is cleared and removed.
/// </summary>
public abstract class Buff
{
    protected List<GameObject> effects = new List<GameObject>();

    protected Buff()
    {
    }

    public static void AddBuff(BaseUnit unit, Buff buff)
    {
        if (unit == null || buff == null)
            return;

        // one buff of a kind: a new one replaces the running one
        unit.AddBuff(buff);
        foreach (var b in unit.ActiveBuffs.ToArray())
        {
            if (b != buff && b.GetType() == buff.GetType() && !(b is InventoryBuff))
            {
                b.ClearBuff(unit);
                unit.RemoveBuff(b);
            }
        }
    }

    public static void CheckBuffs(BaseUnit unit)
    {
        foreach (var b in unit.ActiveBuffs.ToArray())
        {
            if (!b.Update())
            {
                b.ClearBuff(unit);
                unit.RemoveBuff(b);
            }
        }
    }

    /// <summary>The third ability of a hero class (also received from other players' heroes).</summary>
    public static void UseBuffForType(BaseUnit unit, byte heroType, float percentIncrease, float duration)
    {
        if (unit == null || unit.IsDead)
            return;

        switch ((HeroType)heroType)
        {
            case HeroType.AxeMan:
                AddBuff(unit, new AxeManBuff(unit, percentIncrease, duration, null, null));
                break;
            case HeroType.SwordsMan:
                AddBuff(unit, new SwordsManBuff(unit, percentIncrease, duration, null, null));
                break;
            case HeroType.Archer:
                AddBuff(unit, new RegenBuff(unit, percentIncrease, -1f, duration, null));
                break;
            case HeroType.Mage:
                AddBuff(unit, new WizardBuff(unit, percentIncrease, duration, null, null));
                break;
        }
    }

    public virtual StatsBonus GetBonus()
    {
        return new StatsBonus(0, 0, 0, 0, 0, 0, 0);
    }

    public virtual string IconSpriteName()
    {
        return null;
    }

    /// <summary>Answers false when the buff is over.</summary>
    protected virtual bool Update()
    {
        return true;
    }

    /// <summary>Extra damage the owner deals to target.</summary>
    public virtual float ApplyOnAttack(BaseUnit target, float damage)
    {
        return 0f;
    }

    /// <summary>Damage the owner does not take from attacker.</summary>
    public virtual float ApplyOnDefence(BaseUnit attacker, float damage)
    {
        return 0f;
    }

    public virtual void ClearBuff(BaseUnit unit)
    {
        foreach (var fx in effects)
        {
            if (fx != null)
                Object.Destroy(fx);
        }
        effects.Clear();
    }

    protected void ShowAura(BaseUnit unit, string abilityAuraPrefabPath, string targetAuraPrefabPath, float duration)
    {
        GameObject abilityAura = string.IsNullOrEmpty(abilityAuraPrefabPath) ? null : (GameObject)Resources.Load(abilityAuraPrefabPath);
        GameObject targetAura = string.IsNullOrEmpty(targetAuraPrefabPath) ? null : (GameObject)Resources.Load(targetAuraPrefabPath);
        if (abilityAura != null || targetAura != null)
        {
            effects.AddRange(ScrollMagic.BaseAbility(abilityAura, targetAura, unit, duration));
        }
    }
}

/// <summary>A buff that lasts a number of seconds, with aura effects and an optional stat bonus.</summary>
public class DurationBuff : Buff
{
    protected readonly BaseUnit unit;
    protected readonly float duration;
    protected readonly float startTime;
    private readonly StatsBonus bonus;

    public DurationBuff(BaseUnit unit, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath, StatsBonus bonus)
    {
        this.unit = unit;
        this.duration = duration;
        this.bonus = bonus;
        startTime = Time.time;
        ShowAura(unit, abilityAuraPrefabPath, targetAuraPrefabPath, duration);
    }

    /// <summary>Part of the duration gone, 0..1.</summary>
    public float Progress()
    {
        if (duration <= 0)
            return 1f;
        return Mathf.Clamp01((Time.time - startTime) / duration);
    }

    public override StatsBonus GetBonus()
    {
        return bonus ?? base.GetBonus();
    }

    protected override bool Update()
    {
        return unit != null && Time.time - startTime < duration;
    }
}

/// <summary>Deals damageIncrease (a part of the damage) more for a while.</summary>
public class AttackBuff : DurationBuff
{
    private readonly float damageIncrease;

    public AttackBuff(BaseUnit unit, float damageIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath = null)
        : base(unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath, null)
    {
        this.damageIncrease = damageIncrease;
    }

    public override float ApplyOnAttack(BaseUnit target, float damage)
    {
        return damage * damageIncrease;
    }

    public override string IconSpriteName()
    {
        return "scroll_increasedamage";
    }
}

/// <summary>Raises health and mana regeneration by a multiple of the unit's own (a negative part: unchanged).</summary>
public class RegenBuff : DurationBuff
{
    private readonly float hpIncrease;
    private readonly float mpIncrease;

    public RegenBuff(BaseUnit unit, float hpIncrease, float mpIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath = null)
        : base(unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath, null)
    {
        this.hpIncrease = hpIncrease;
        this.mpIncrease = mpIncrease;
    }

    public override StatsBonus GetBonus()
    {
        var stats = unit.BaseStats;
        return new StatsBonus(0, 0, 0, 0, 0,
            mpIncrease > 0 ? stats.mpRegen * mpIncrease : 0,
            hpIncrease > 0 ? stats.hpRegen * hpIncrease : 0);
    }

    public override string IconSpriteName()
    {
        return "scroll_increasehpreg";
    }
}

/// <summary>The stats of the equipped items: lasts while the unit lives.</summary>
public class InventoryBuff : Buff
{
    private readonly StatsBonus bonus;

    public InventoryBuff(StatsBonus bonus)
    {
        this.bonus = bonus;
    }

    public override StatsBonus GetBonus()
    {
        return bonus ?? base.GetBonus();
    }
}

/// <summary>The unit takes no damage for a while.</summary>
public class GodModeBuff : DurationBuff
{
    public GodModeBuff(BaseUnit unit, float duration)
        : base(unit, duration, null, null, null)
    {
        unit.godMode = true;
    }

    public override void ClearBuff(BaseUnit unit)
    {
        base.ClearBuff(unit);
        bool other = false;
        foreach (var b in unit.ActiveBuffs)
        {
            other |= b != this && b is GodModeBuff;
        }
        unit.godMode = other;
    }
}

/// <summary>Multiplies the unit's run speed for a while and adds a stat bonus.</summary>
public class SpeedBuff : DurationBuff
{
    private readonly float speedMultiplier;

    public SpeedBuff(BaseUnit unit, float duration, float speedMultiplier, StatsBonus bonus, string abilityAuraPrefabPath = null)
        : base(unit, duration, abilityAuraPrefabPath, null, bonus)
    {
        this.speedMultiplier = speedMultiplier;
        if (unit.navMeshAgent != null)
            unit.navMeshAgent.speed = unit.defaultUnitSpeed * speedMultiplier;
    }

    public override void ClearBuff(BaseUnit unit)
    {
        base.ClearBuff(unit);
        float multiplier = 1f;
        foreach (var b in unit.ActiveBuffs)
        {
            if (b != this && b is SpeedBuff)
                multiplier = ((SpeedBuff)b).speedMultiplier;
        }
        if (unit.navMeshAgent != null)
            unit.navMeshAgent.speed = unit.defaultUnitSpeed * multiplier;
    }
}
