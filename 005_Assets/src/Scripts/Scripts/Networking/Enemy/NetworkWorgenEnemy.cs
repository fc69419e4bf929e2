/*
 * Picks a random enemy within attackRange and chooses between two melee specials using the Attack1
 * rate. It records the choice in attack, so the ApplyDamage animation event applies damage from
 * the same special that was started.
 */
using UnityEngine;
using System.Collections.Generic;
using Obravel.Extentions;
using Common.BundleOperator;

public class NetworkWorgenEnemy : MovingNetworkBoss
{
    protected override Special ChooseSpecial(ref int param)
    {
        List<BaseUnit> enemiesInRange = UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange);
        if (enemiesInRange.Count > 0)
        {
            ChangeTargetOn(enemiesInRange.RandomElement());

            Special attackSpecial = GetSpecialById(SpecialID.Attack1);
            // With an Attack1 rate of 0.7 and a roll of 0.4, the first attack is chosen; a roll of
            // 0.8 picks the second.
            attack = attackSpecial[SpecialParameterType.rate] > Obravel.Common.CustomRandom.RandomRange()
                                ? (byte)AttackID.first
                                : (byte)AttackID.second;
            return attack == (byte)AttackID.first
                                ? attackSpecial
                                : GetSpecialById(SpecialID.Attack2);
        }
        return null;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        RotateToTargetAction().Perform();

        if (IsCurrentSpecial(SpecialID.Attack1))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial(SpecialID.Attack2))
        {
            PlayAnimation("attack2");
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        switch (eventName)
        {
            case "ApplyDamage":
                AttackEnemies(GetSpecialById(attack == (byte)AttackID.first ? SpecialID.Attack1 : SpecialID.Attack2));
                break;
            case "AttackFinished":
                StopSpecial();
                break;
        }
        // The base handler runs after this class's handling, for every event.
        base.OnAnimationEvent(eventName);
    }
}
