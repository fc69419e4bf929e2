/*
 * Rhino boss that hands its special-attack cycle to RhinoBossHelper, passing itself twice, as the
 * unit and as the boss interface. Start and perform run the base step first and then the helper.
 * Stop runs the helper first and then the base step. While the stomp special is current, animation
 * events go only to the helper.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using Photon;

/// <summary>
/// Представляет одинакие методы(поведения) для сетевого юнита и юнита офлайн режима.
/// Также описывает особенности поведения юнита в коопе.
/// </summary>
public class RhinoBoss : RhinoEnemy, IRhinoBoss
{
	public ParticleSystem stompAttackEffect;

	public RhinoBoss()
	{
	}

	[HideInInspector]
	public Transform BossStompTransform { get; set; }
	[HideInInspector]
	public bool IsStartStomp {get;set;}
	[HideInInspector]
	public float LastStompSpecial { get; set; }
	[HideInInspector]
	public ParticleSystem StompAttackEffect {
        get { return stompAttackEffect; }
    }

	protected override void Awake()
	{
		base.Awake();
        RhinoBossHelper.Init(this, this);
		// The scene must contain an object named BossPosition; otherwise Find returns null and
		// reading transform throws.
		BossStompTransform = GameObject.Find("BossPosition").transform;
	}

    protected override Special ChooseSpecial(ref int par)
	{
        // The helper's pick wins, and the base choice is used only when the helper returns null.
        return RhinoBossHelper.ChooseSpecial(this, this, ref par) ?? base.ChooseSpecial(ref par);
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();
        RhinoBossHelper.StartSpecial(this, this);
	}

	protected override void PerformSpecial ()
	{
		base.PerformSpecial ();
        RhinoBossHelper.PerformSpecial(this, this);
	}

	public override void StopSpecial()
	{
        RhinoBossHelper.StopSpecial(this, this);
        base.StopSpecial();
	}
	
	public override void OnArrowHit(BaseUnit target, Bullet bullet)
	{
        RhinoBossHelper.OnArrowHit(this, this, target, bullet);
	}

	protected override void OnAnimationEvent(String eventName)
	{
		// Stomp events never reach the base handler.
		if (IsCurrentSpecial(SpecialID.StompSpecial))
		{
            RhinoBossHelper.OnAnimationEventStompSpecial(this, this, eventName);
		    return;
		}

		base.OnAnimationEvent(eventName);
	}

	void StartStomp()
	{
        RhinoBossHelper.StartStomp(this, this);
	}

	protected void StopStompEffect()
	{
        RhinoBossHelper.StopStompEffect(this, this);
	}
}
