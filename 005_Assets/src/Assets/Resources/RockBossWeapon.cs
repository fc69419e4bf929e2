/*
 * Trigger hitbox for a boss weapon: Activate turns on the collider and stores the owner, damage
 * multiplier and knockback, and Deactivate turns it off again.
 */
using UnityEngine;

public class DemonBossWeapon : MonoBehaviour
{
	private BaseEnemy _baseUnit;
	private float _damageMult=1;
	private float _knopckBackPower=1.0f;

	public void Activate(BaseEnemy who, float mult, float back)
	{
		collider.enabled = true;
		_baseUnit = who;
		_damageMult = mult;
		_knopckBackPower = back;

	}

	public void Deactivate()
	{
		collider.enabled = false;
	}

	protected virtual void OnTriggerEnter (Collider other)
	{
		{
			BaseUnit target = other.gameObject.GetComponent<BaseUnit>();
			if (target!=null)
			{
				// Activate must have run before any hit, since _baseUnit is only set there; units
				// of the owner's own type are ignored.
				if (target.type!=_baseUnit.type)
				{
					// Knockback points from the weapon towards the target.
					_baseUnit.ApplyDamageOnUnit(target, _knopckBackPower,
					                            target.transform.position-transform.position, _damageMult);
				}
			}
		}
	}
}
