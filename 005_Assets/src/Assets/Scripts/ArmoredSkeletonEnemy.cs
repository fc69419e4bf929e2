/*
 * Skeleton variant that, after the base Start, plays attack1 at 0.75 speed and its run animation
 * at 1.5.
 */
using UnityEngine;

public class ArmoredSkeletonEnemy : SkeletonEnemy
{
    protected override void Start()
    {
        base.Start();

        animationRunner.animation["attack1"].speed = 0.75f;
        animationRunner.animation[animationRunner.runAnimationName].speed = 1.5f;
    }
}
