/*
 * A regeneration buff that passes -1 as the first regen value and persentIncrease as the second to
 * RegenBuff, shown with the increase-mp-regen icon.
 */
using UnityEngine;

using Common;
using Common.Types;
using FiniteStateMachine;
using FiniteStateMachine.Actions;
using Obravel.CommonUnity3d;
using FacebookSDK;

public class WizardBuff : RegenBuff
{
	public override string IconSpriteName()
	{
		return "scroll_increasempreg";
	}

	public WizardBuff(BaseUnit unit, float persentIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
	:base(unit, -1, persentIncrease, duration, abilityAuraPrefabPath, targetAuraPrefabPath) {

	}
}
