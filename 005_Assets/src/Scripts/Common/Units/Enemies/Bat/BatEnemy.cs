/*
 * Bat enemy whose attack1 animation runs at 1.5 times normal speed once base set-up is done.
 */
using UnityEngine;

public class BatEnemy : BaseEnemy
{
	protected override void Start ()
	{
		base.Start();
		animationRunner.animation["attack1"].speed = 1.5f;
	}
}
