/*
 * Boss whose melee special plays attack1: the ApplyDamage event strikes nearby enemies and
 * AttackFinished ends the special. Any other special, and its events, go to the base boss.
 */
using UnityEngine;
using System;

public class OgreMongolBoss : BaseBoss
{
	public OgreMongolBoss()
	{
	}
	
	protected override void StartSpecial()
	{
		if (IsCurrentSpecial(SpecialID.MeleeSpecial))
		{
			PlayAnimation("attack1");
            // Returning here skips the base start, so the melee special plays only attack1.
            return;
		}

        base.StartSpecial();
	}

	protected override void OnAnimationEvent(String eventName)
	{
		if (IsCurrentSpecial(SpecialID.MeleeSpecial))
		{
            if (eventName == "ApplyDamage")
            {
                AttackEnemies(CurrentSpecial);

            }else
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
