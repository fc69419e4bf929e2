/*
 * Spins each arrow effect on Awake, and on a hit calls the stored callback only when the callback,
 * target and shooter are all set.
 */
using UnityEngine;
using FiniteStateMachine;
using Common;

public class SwordsManBullet : Bullet
{
	protected override void Awake ()
	{
		base.Awake();

		foreach(var arrowEffect in arrowEffects) {
			iTween.RotateBy(arrowEffect.gameObject, iTween.Hash("z", 1.0f * 1000, "speed", 200.0f,  "time", 5.0f));	
		}
	}

	protected override void UnitHit()
	{
		if( _onArrowHit != null && _target != null && _shooter != null )
		{
			_onArrowHit( _target, this );
		}
	}
}
