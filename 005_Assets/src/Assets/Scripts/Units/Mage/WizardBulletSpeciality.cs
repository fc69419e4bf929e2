/*
 * Frost arrow used by the ice shards special. It replaces the base Shoot with a straight linear
 * flight along the shooter's facing. On each unit hit, it forwards the hit to the shooter's
 * callback.
 */
using UnityEngine;

public class WizardBulletSpeciality : Bullet
{
	public ParticleSystem fxArrow;

	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
	{
		_shooter = shooter;
		_target = target;
		_onArrowHit = onArrowHit;
		// The arrow travels speed * 5 units in 5 seconds, which is speed units per second. With
		// speed 10 it ends 50 units ahead of the shooter.
		float distance = speed * 5;
		bulletCollider.enabled = true;
		transform.parent = Bullet.ArrowParent;

		fxArrow.enableEmission = false;
		transform.rotation = Quaternion.LookRotation(shooter.transform.forward, shooter.transform.up);

		iTween.MoveTo(gameObject, iTween.Hash("position", (shooter.transform.forward * distance) + shooter.transform.position, 
            "lookahead", 1,
            "time", 5f,
            "easetype", iTween.EaseType.linear, 
            "space", Space.World, 
            "oncomplete", "Missed"));
        
		PlayEffects();
	}

	/// <summary>
	/// This override neither stops the tween nor disables the collider; it only forwards the hit
	/// when the target, the shooter and the callback are all set.
	/// </summary>
	protected override void UnitHit()
	{
		if (_onArrowHit != null && _target != null && _shooter != null)
		{
			_onArrowHit(_target, this);
		}
	}
}
