/*
 * An attack buff that passes all its settings to AttackBuff unchanged and supplies only its own
 * icon sprite name.
 */
using UnityEngine;

public class AxeManBuff : AttackBuff
{
    public AxeManBuff(BaseUnit unit, float damageInc, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
        :base(unit, damageInc, duration, abilityAuraPrefabPath, targetAuraPrefabPath)
    {

    }

    public override string IconSpriteName()
    {
        return "scroll_increasedamage";
    }
}
