/*
 * A timed buff whose only stat bonus is armorIncrease, in the fourth StatsBonus slot; the base
 * gets null for its last argument and shows an increase-armor icon.
 */
using UnityEngine;
using Obravel.CommonUnity3d;

using FiniteStateMachine;
using Common;

public class SwordsManBuff : DurationBuff {

	private float armorIncrease;
	
	public SwordsManBuff(BaseUnit unit, float armorIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
	:base (unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath, null) {
		this.armorIncrease = armorIncrease;
	}

	public override StatsBonus GetBonus()	
	{
		return new StatsBonus(0, 0, 0, armorIncrease, 0, 0, 0);
	}

	public override string IconSpriteName()
	{
		return "scroll_increasearmor";
	}
}
