/*
 * Describes one item stat by which quantity it affects, whether it is flat or percent, and by how
 * much. Two comparers order stats for armor or weapon display, and formatters turn a unit's
 * current stat plus a bonus into display text. Both formatters scale armor by the same multiplier
 * before rounding, so shown defense is ten times the stored value.
 */
using System;
using UnityEngine;

//Stat definition
[Serializable]
public class InvStat
{
    public enum Identifier
    {
        Damage,
        Armor,
        Health,
        Mana,
        Other,
        FlyDistance,
        HealthRegen,
        ManaRegen
    }

    public enum Modifier
    {
        Added,
        Percent,
    }

    public Identifier id;
    public Modifier modifier;
    public float amount;

    /// <summary>
    /// Armor is shown at ten times its stored value, e.g. 2.34 becomes 23.4 and displays as 23.
    /// </summary>
    public const float DefenceVisualMultiplier = 10f;

    public InvStat(){}

    public InvStat(Identifier id, Modifier modifier, float amount)
    {
        this.id = id;
        this.modifier = modifier;
        this.amount = amount;
    }

    /// <summary>
    /// Builds an integer key per stat and compares keys. Armor subtracts 10000 and damage 5000, so
    /// they lead. A negative amount adds 1000, putting penalties after bonuses of the same id.
    /// Percent adds 100. The enum ordinal breaks remaining ties. Example: flat Armor +5 gives
    /// 1-10000 = -9999, and percent Health -3 gives 2+1000+100 = 1102, so armor sorts first.
    /// </summary>
    public static int CompareArmor(InvStat a, InvStat b)
    {
        int A = (int) a.id;
        int B = (int) b.id;

        if (a.id == Identifier.Armor)
        {
            A -= 10000;
        }
        else if (a.id == Identifier.Damage)
        {
            A -= 5000;
        }

        if (b.id == Identifier.Armor)
        {
            B -= 10000;
        }
        else if (b.id == Identifier.Damage)
        {
            B -= 5000;
        }

        if (a.amount < 0)
        {
            A += 1000;
        }

        if (b.amount < 0)
        {
            B += 1000;
        }

        if (a.modifier == Modifier.Percent)
        {
            A += 100;
        }

        if (b.modifier == Modifier.Percent)
        {
            B += 100;
        }

        // Reduces the key difference to -1, 0 or 1 for use as a sort comparison.
        return (A < B) ? -1 : (B < A) ? 1 : 0;
    }

    /// <summary>
    /// Uses the same key scheme as CompareArmor with damage and armor swapped, so damage stats
    /// lead.
    /// </summary>
    public static int CompareWeapon(InvStat a, InvStat b)
    {
        int A = (int) a.id;
        int B = (int) b.id;

        if (a.id == Identifier.Damage)
        {
            A -= 10000;
        }
        else if (a.id == Identifier.Armor)
        {
            A -= 5000;
        }

        if (b.id == Identifier.Damage)
        {
            B -= 10000;
        }
        else if (b.id == Identifier.Armor)
        {
            B -= 5000;
        }

        if (a.amount < 0)
        {
            A += 1000;
        }

        if (b.amount < 0)
        {
            B += 1000;
        }

        if (a.modifier == Modifier.Percent)
        {
            A += 100;
        }

        if (b.modifier == Modifier.Percent)
        {
            B += 100;
        }

        return (A < B) ? -1 : (B < A) ? 1 : 0;
    }

    /// <summary>
    /// Only four identifiers produce text, and any other yields an empty string. Damage reads the
    /// unit's Strange value. Example: current Strange 12.4 with a strength bonus of 3 gives "12"
    /// followed by the bonus text for +3.
    /// </summary>
    public static string StatWithBonusToString(Identifier type, BaseUnit unit, StatsBonus statsBonus)
    {
        switch(type)
        {
            case Identifier.Damage:
                return StatToString(type, unit.GetCurrentStats.Strange) + GetStatBonusString(type, statsBonus.str);
            case Identifier.Armor:
                return StatToString(type, unit.GetCurrentStats.Defense) + GetStatBonusString(type, statsBonus.def);
            case Identifier.Health:
                return StatToString(type, unit.GetCurrentStats.Health) + GetStatBonusString(type, statsBonus.hp);
            case Identifier.Mana:
                return StatToString(type, unit.GetCurrentStats.Mana) + GetStatBonusString(type, statsBonus.mp);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns an empty string when the bonus rounds to zero. For example, an armor bonus of 0.04
    /// scales to 0.4 and rounds to 0.
    /// </summary>
    private static string GetStatBonusString(Identifier type, float value)
    {
        if (type == Identifier.Armor)
        {
            value *= DefenceVisualMultiplier;
        }
        
        int intValue = Mathf.RoundToInt(value);
        if (intValue != 0)
        {
            // The sign and magnitude are written separately so negatives read as "- 3", wrapped in
            // bracketed markup tags.
            return " [f75047]" + (intValue > 0 ? "+ " : "- ") + Mathf.Abs(intValue) + "[-]";
        }
        return string.Empty;
    }
    
    public static string StatToString(Identifier type, float value)
    {
        if (type == Identifier.Armor)
        {
            value *= DefenceVisualMultiplier;
        }
        
        return Mathf.RoundToInt(value).ToString();
    }
}
