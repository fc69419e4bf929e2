/*
 * Boss projectile that slides in a straight line along its forward direction, flat on the ground,
 * while its collider stretches, and reports unit hits to the callback given in Shoot.
 */
using UnityEngine;

public class MammothBossBullet : Bullet
{
	public float time = 5;

	override public void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
	{
		_shooter = shooter;
		_target = target;
		_onArrowHit = onArrowHit;

		transform.parent = Bullet.ArrowParent;
		bulletCollider.enabled = true;
		// The distance is speed times time, so speed 4 with time 5 moves it 20 units; y is zeroed
		// to keep the path level.
		float _distance = speed*time;
		Vector3 to = transform.forward*_distance;
		to.y = 0;
		iTween.MoveBy(this.gameObject, iTween.Hash("amount",to, "time",time, "easetype",iTween.EaseType.linear,"space",Space.World,"oncomplete","Missed"));
		iTween.ScaleTo(this.bulletCollider.gameObject, new Vector3(1, 3.3f, 1), time);
		PlayEffects();
		Destroy (this.gameObject, 2.2f);
	}
	
	protected override void UnitHit()
	{
		if (_onArrowHit!=null && _target!=null  && _shooter!=null)
		{
			_onArrowHit(_target, this);
		}
	}
}
