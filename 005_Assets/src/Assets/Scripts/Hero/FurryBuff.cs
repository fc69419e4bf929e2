/// <summary>The fury a hero gets from overkill: more damage for a while.</summary>
public class FurryBuff : AttackBuff
{
    public FurryBuff(BaseUnit unit, float duration, float damageIncrease)
        : base(unit, damageIncrease, duration, null, null)
    {
    }

    public override string IconSpriteName()
    {
        return null;
    }
}
