using UnityEngine;

/// <summary>
/// Idle fun animation effect.
/// </summary>
/// <description>
/// this effect used to sparkle in character art during iddle animation.
/// </description>
public class IdleFunAnimationEffect : BaseAnimationEffect 
{
	/// <summary>
	/// Sparkle effect.
	/// </summary>
	public ParticleSystem particleEffect;


	/// <summary>
	/// Starts the effect for specified animation.
	/// </summary>
	/// <param name='name'>
	/// Name animation.
	/// </param>
	public override void StartAnimation (string name)
	{
		particleEffect.Play();
		particleEffect.enableEmission = true;
	}

	/// <summary>
	/// Stops the effect for specified animation.
	/// </summary>
	/// <param name='name'>
	/// Name animation.
	/// </param>
	public override void StopAnimation (string name)
	{
		particleEffect.enableEmission = false;
	}
}
