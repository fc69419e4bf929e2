/*
 * Accumulates a unit's flat stat bonuses as seven float totals, filled from unit stats, inventory
 * stats or another bonus, and read back as raw fields or weighted sums. Instances are mutable and
 * reusable: Clear zeroes every total so the same object can be refilled.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Types;

[System.Serializable]
public class StatsBonus{
    public float hp;
    public float mp;
    public float str;
    public float def;
    public float con;
    public float mpRegen;
    public float hpRegen;

    /// <summary>
    /// Every parameter defaults to zero, so new StatsBonus() is an empty bonus; mpReg and hpReg
    /// fill the regen fields.
    /// </summary>
    public StatsBonus(float hp = 0, float mp = 0,float str = 0,float def = 0,float con = 0, float mpReg = 0, float hpReg = 0){
        this.hp = hp;
        this.mp = mp;
        this.str = str;
        this.def = def;
        this.con = con;
        this.mpRegen = mpReg;
        this.hpRegen = hpReg;
    }

    public void Add(UnitStats unitStats){
        this.hp += unitStats.Health;
        this.mp += unitStats.Mana;
        this.str += unitStats.Strange;
        this.def += unitStats.Defense;
        this.con += unitStats.Con;
        this.mpRegen += unitStats.RegenMana;
        this.hpRegen += unitStats.RegenHealth;
    }

    /// <summary>
    /// Only Damage, Armor, Health and Mana stats are added, into str, def, hp and mp; other
    /// identifiers are ignored, and con and both regen totals never change here.
    /// </summary>
    public void ApplyStats(List<InvStat> stats){
        foreach(InvStat stat in stats){
            switch(stat.id){
                case InvStat.Identifier.Damage:
                    this.str += stat.amount;
                    break;
                case InvStat.Identifier.Armor:
                    this.def += stat.amount;
                    break;
                case InvStat.Identifier.Health:
                    this.hp += stat.amount;
                    break;
                case InvStat.Identifier.Mana:
                    this.mp += stat.amount;
                    break;
                default: break;
            }
        }
    }

    /// <summary>
    /// Leaves out con and both regen totals.
    /// </summary>
    public float Sum{
        get{
            return this.str + this.def + this.hp + this.mp;
        }
    }

    /// <summary>
    /// Weighted score where str counts triple, mp double and hp a sixth. Example: str 10, def 5, hp
    /// 60, mp 3 gives 30 + 5 + 10 + 6 = 51.
    /// </summary>
    public float TavernSum(){
        return this.str * 3 + this.def + this.hp / 6 + this.mp * 2;
    }

    /// <summary>
    /// Adds all seven totals of sb into this instance and returns sb itself, not this instance.
    /// </summary>
    public StatsBonus Add(StatsBonus sb){
        this.hp += sb.hp;
        this.mp += sb.mp;
        this.str += sb.str;
        this.def += sb.def;
        this.con += sb.con;
        this.mpRegen += sb.mpRegen;
        this.hpRegen += sb.hpRegen;
        return sb;
    }

    public void Clear(){
        this.hp = 0;
        this.mp = 0;
        this.str = 0;
        this.def = 0;
        this.con = 0;
        this.mpRegen = 0;
        this.hpRegen = 0;
    }

    public override string ToString (){
        return string.Format("hp: {0}; mp: {1}; str: {2}; def: {3}; con: {4} hpRegen: {5} mpRegen {6}", this.hp, this.mp, this.str, this.def, this.con, this.hpRegen, this.mpRegen);
    }
}
