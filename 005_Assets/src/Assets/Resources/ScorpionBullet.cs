/*
 * Poison projectile that flies in a straight line from the shooter's spawn point to where the
 * target stood when it was fired. On arrival it leaves a puddle that damages units with the
 * shooter's ToxicShoot values. A direct hit is reported through the callback passed to Shoot.
 */
using UnityEngine;

public class ScorpionBullet : Bullet
{
	public GameObject puddleEffectPrefab;

	override public void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
	{
		// Returning early destroys the bullet without firing it.
		if (target == null) // вероятно произошло рассоединение с сервером
		{
			Destroy(gameObject);
			return;
		}

		_shooter = shooter;
		_target = target;
		_onArrowHit = onArrowHit;

		transform.parent = Bullet.ArrowParent;
		PlayEffects();
		bulletCollider.enabled = true;


		Vector3 beginVect = shooter.arrowSpawnPosition.transform.position;
		// The end point is read once, so the bullet does not follow a moving target.
		Vector3 endVect = target.transform.position;

        Vector3[] path1 = new Vector3[2];

		path1[0] = beginVect;
        path1[1] = endVect;
	
		transform.rotation = Quaternion.LookRotation(shooter.transform.forward, shooter.transform.up);
		iTween.MoveTo(gameObject, iTween.Hash("path",path1,"lookahead",1,"speed", speed ,"easetype",iTween.EaseType.linear,"space",Space.World,"oncomplete","ShootComplete"));
    }

	void ShootComplete()
	{
		// The puddle sits at the bullet's x and z, just above the ground at y 0.05.
		GameObject puddleEffect = Instantiate(puddleEffectPrefab, new Vector3(gameObject.transform.position.x, 0.05f, gameObject.transform.position.z ), Quaternion.identity) as GameObject;
		ScorpionPuddle scorpionPuddle = puddleEffect.GetComponent<ScorpionPuddle>();
		scorpionPuddle.onPuddleAttack = OnPuddleAttack;

		iTween.Stop(gameObject);

		Destroy(gameObject);
	}

	void OnPuddleAttack(BaseUnit unit)
	{
		// Reads the special on every puddle hit, so the values in effect at that moment are used.
		Special special = _shooter.GetSpecialById(SpecialID.ToxicShoot);

        _shooter.ApplyDamageOnUnit(unit, special[SpecialParameterType.knockback], special[SpecialParameterType.damageMultiplier]);
	}
	
	protected override void UnitHit()
	{
		if (_onArrowHit!=null && _target!=null  && _shooter!=null)
		{
			_onArrowHit(_target, this);
		}
	}
}
