/*
 * Bat enemy that spawns a spit particle effect one unit above itself on each ApplyDamage animation
 * event.
 */
using UnityEngine;

public class SpitBatEnemy : BaseEnemy
{
	public GameObject spitEffectPrefab;

	protected override void OnAnimationEvent (string eventName)
	{
		base.OnAnimationEvent (eventName);

		if(eventName == "ApplyDamage")
		{
			GameObject spitEffect = Instantiate(spitEffectPrefab, transform.position + new Vector3(0.0f, 1.0f, 0.0f), transform.rotation) as GameObject;
			ParticleSystem spittle = spitEffect.GetComponent<ParticleSystem>();
			// The wait adds start delay, emission duration and particle start lifetime, so the
			// object outlasts the last emitted particle.
			Destroy(spitEffect, spittle.startLifetime + spittle.duration + spittle.startDelay);
		}
	}
}
