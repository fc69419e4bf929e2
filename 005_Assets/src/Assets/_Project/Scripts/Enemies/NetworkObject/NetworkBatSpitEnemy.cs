/*
 * Network enemy that spawns a spit particle effect on each ApplyDamage animation event, after the
 * base handling.
 */
using UnityEngine;

public class NetworkBatSpitEnemy : MovingNetworkBoss
{
	public GameObject spitEffectPrefab;

	#region implemented abstract members of BaseEnemy

	/// <summary>
	/// Occurs when animation event occure
	/// </summary>
	/// <param name="eventName">Event name</param>
	protected override void OnAnimationEvent(string eventName) {
		base.OnAnimationEvent(eventName);
		switch(eventName) {
		case "ApplyDamage": {
			var newSpitEffect = Instantiate(spitEffectPrefab, transform.position + new Vector3(0, 1, 0), transform.rotation) as GameObject;
			var partSys = newSpitEffect.GetComponent<ParticleSystem>();
			// Lifetime is startLifetime + duration + startDelay, so 1 + 2 + 0.5 removes the effect
			// object 3.5 s after it spawns.
			Destroy(newSpitEffect, partSys.startLifetime + partSys.duration + partSys.startDelay);
			break;
		}
		}
	}

	#endregion
}
