/*
 * Debuff that drains a share of the unit's base HP each second, never below 1, and strikes the
 * unit once it reaches 1 HP; it adds no stat bonus and shows no icon.
 */
using UnityEngine;

public class DragonKillDebuff : Buff
{
	private float hpDecreaseRate;
	private BaseUnit unit;

	public DragonKillDebuff(BaseUnit unit, float persentDecrease, string abilityAuraPrefabPath, string targetAuraPrefabPath = null)
	{
		GameObject abilityAura = (GameObject)Resources.Load(abilityAuraPrefabPath);
		GameObject auraPrefab = (GameObject)Resources.Load(targetAuraPrefabPath);

		if(abilityAura != null)
		{
			ScrollMagic.BaseAbility(abilityAura, auraPrefab, unit, 100000);
		}

		this.unit = unit;
		// Percent becomes a fraction: 5 gives 0.05, so a unit with 200 base HP loses 10 HP per
		// second.
		hpDecreaseRate = persentDecrease/100.0f;
	}

	public override StatsBonus GetBonus ()
	{
		return new StatsBonus(0, 0, 0, 0, 0, 0, 0);
	}

	protected override bool Update()
	{
		if(!unit.IsDead)
		{
			// Scaled by frame time, so the drain rate does not depend on frame rate.
			unit.Hp = Mathf.Max(1, unit.Hp - hpDecreaseRate * unit.BaseStats.hp * Time.deltaTime);

			if(unit.Hp == 1)
			{
				unit.ApplyDamageOnUnit(unit);
			}

			// Returns true while the unit is alive and false once it is dead.
			return true;
		}

		return false;
	}

	public override string IconSpriteName ()
	{
		return null;
	}
}
