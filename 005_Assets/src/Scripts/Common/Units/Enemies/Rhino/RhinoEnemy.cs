/*
 * Charging boss that passes its lifecycle steps to RhinoEnemyHelper. It calls the helper after the
 * base in Awake, Start, Update, StartSpecial and StopRunSpecial, and before the base in
 * StopSpecial and OnAnimationEvent. The public properties expose timing values to the helper
 * through the interface.
 */
using UnityEngine;

public class RhinoEnemy : BaseTaranBoss, IRhinoEnemy
{
	public float runAttackDistance = 5.0f;

	[HideInInspector]
	public float LastTimeHeroInAR
	{
		get;
		set;
	}

	public float timeToStartCharge = 6.0f;
	[HideInInspector]
	public float TimeToStartCharge
	{
		get{return timeToStartCharge;}
		set{timeToStartCharge = value;}
	}

	[HideInInspector]
	public float LastSpecialCooldown
	{
		get;
		set;
	}



	protected override void Awake()
	{
		base.Awake();
		RhinoEnemyHelper.Init(this, this);
	}

	protected override void Start ()
	{
		base.Start ();
		RhinoEnemyHelper.Start(this, this);
	}

	protected override void Update ()
	{
		base.Update ();
		RhinoEnemyHelper.Update(this, this);
	}

	protected override void StartSpecial ()
	{
		base.StartSpecial ();
		RhinoEnemyHelper.StartSpecial(this, this);
	}

	/// <summary>
	/// Public entry to the protected virtual choice, so callers outside the class can reach it
	/// while subclasses can still override ChooseSpecial; par is passed by reference to the helper.
	/// </summary>
	public Special ChooseSomeSpecial(ref int par)
	{
		return ChooseSpecial(ref par);
	}
	
	protected virtual Special ChooseSpecial(ref int par)
	{
		return RhinoEnemyHelper.ChooseSpecial(this, this, ref par);
	}

	public override void StopSpecial ()
	{
		RhinoEnemyHelper.StopSpecial(this, this);

		base.StopSpecial ();
	}
	
	protected override void StopRunSpecial ()
	{
		base.StopRunSpecial ();

		RhinoEnemyHelper.StopRunSpecial(this, this);
	}

	protected override void OnAnimationEvent (string eventName)
	{
		RhinoEnemyHelper.OnAnimationEvent (this, this, eventName);
		base.OnAnimationEvent (eventName);
	}
}
