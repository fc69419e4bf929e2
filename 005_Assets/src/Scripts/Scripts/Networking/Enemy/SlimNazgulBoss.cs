/*
 * Gives a boss its localized nickname and a single area special. When the special runs, its
 * ApplyDamage animation event hits everything within the special's range. AttackFinished ends it,
 * and events outside the special go to the base handler.
 */
using Common.BundleOperator;
using FiniteStateMachineList;
using UnityEngine;
using Obravel.Extentions;
using Common;

public class SlimNazgulBoss : MovingNetworkBoss 
{
    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("NPC:SlimNazgulNickName");
    }
    protected override Special ChooseSpecial(ref int param)
    {
        // The 50% roll is evaluated first, so the enemy search only runs when the roll passes.
        // Otherwise null is returned.
        if (Random.Range(0f, 1f) < 0.5f && UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange).Count > 0)
        {
            return GetSpecialById(SpecialID.AroundAttackSpecial);
        }
        return null;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (IsCurrentSpecial(SpecialID.AroundAttackSpecial))
        {
            this.PlayAnimation("special_melee1");
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.AroundAttackSpecial))
        {
            if (eventName == "ApplyDamage")
            {
                // Range, knockback and damage multiplier all come from the current special's
                // parameters.
                RangeAttack(CurrentSpecial[SpecialParameterType.range], CurrentSpecial[SpecialParameterType.knockback], CurrentSpecial[SpecialParameterType.damageMultiplier]);
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
        else
        {
            base.OnAnimationEvent(eventName);
        }
    }
}
