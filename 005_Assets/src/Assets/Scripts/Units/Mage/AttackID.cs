/// <summary>The number of a unit's basic attack in its combo (BaseUnit.attack counts from 1).</summary>
public enum AttackID : byte
{
    first = 1,
    second = 2,
    attack3 = 3,
    attack4 = 4,
}
