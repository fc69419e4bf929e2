using UnityEngine;

public class ParticleAnimationEffect : BaseAnimationEffect
{
	public ParticleSystem particleEffect;
	
	#region Methods
	/// <summary>
	/// Start this instance. 
	/// </summary>
    [ExecuteInEditMode]
	protected override void Start()
	{
		if(particleSystem != null) particleEffect = particleSystem;
		
		base.Start();
	}

	public void SetColor(Color newCol)
	{
		particleEffect.startColor = newCol;
	}

	public Color GetColor()
	{
		return particleEffect.startColor;
	}
	
	/// <summary>
	/// Start the effect for specified animatiom.
	/// </summary>
	/// <param name="name">animation name</param>
	public override void StartAnimation(string name)
	{
		particleEffect.Play();
	}
	
	/// <summary>
	/// Stop the effect for specified animation.
	/// </summary>
	/// <param name="name">animation name</param>
	public override void StopAnimation(string name)
	{
		particleEffect.Stop();
	}
	#endregion Methods
}
