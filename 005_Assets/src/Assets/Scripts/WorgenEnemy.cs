/*
 * Boss whose Attack1 and Attack2 specials play the matching attack clip, both at normal speed,
 * after the base special starts.
 */
using UnityEngine;

public class WorgenEnemy : BaseAttackBoss
{
    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 1;
        animationRunner.animation["attack2"].speed = 1;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (IsCurrentSpecial(SpecialID.Attack1))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial(SpecialID.Attack2))
        {
            PlayAnimation("attack2");
        }
    } 
}
