using UnityEngine;

// The archmage's (and the lich's) aimed shot (TargetShootSpecial): one is made for each hero
// and flies to that hero even though the caller passes autoAim = false.
public class ArchmageTargetBullet : Bullet
{
	override public void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
	{
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

		base.Shoot(shooter, true, target, onArrowHit);
	}
}
