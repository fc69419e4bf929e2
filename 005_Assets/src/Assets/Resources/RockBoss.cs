/*
 * Demon boss for play without a network (IsNetwork is always false). It gives its attacks, special
 * starts, startup and animation events to DemonBossHelper. Its serialized weapons and effect
 * prefabs are exposed through read-only properties for the helper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DemonBoss : BaseEnemy, IDemonBoss
{
	[SerializeField] private GameObject _crackEffect;
	[SerializeField] private GameObject _crackJumpEffect;
	[SerializeField] private List<DemonBossWeapon> _weapons;
	[SerializeField] private GameObject _trapSpawner;

	public DemonBoss() { }

	[HideInInspector]
	public bool IsNetwork  { get { return false; } }
    public IList<DemonBossWeapon> Weapons  { get { return _weapons; } }
    public GameObject CrackEffectPrefab { get { return _crackEffect; } }
    public GameObject CrackJumpEffectPrefab { get { return _crackJumpEffect; } }
    public GameObject TrapSpawnerPrefab { get { return _trapSpawner; } }

	protected override void Awake()
	{
		base.Awake();
		// The level is set to 40 on every Awake, before the helper is initialised.
		SetLevel(40);
		DemonBossHelper.Init(this, this);
	}

	protected override void StartAttack()
	{
		// The base attack is not called, so the helper alone decides what the attack does.
		DemonBossHelper.StartAttack(this, this);
	}

	protected override void StartSpecial()
	{
		DemonBossHelper.StartSpecial(this, this);
		base.StartSpecial();
	}

	protected override void Start()
	{
		base.Start();
		DemonBossHelper.Start(this, this);
	}
	
	protected override void OnAnimationEvent(String eventName)
	{
		// The helper returns true when it has handled the event, and only then is the base handler
		// skipped.
		if (DemonBossHelper.OnAnimationEvent(this, this, eventName))
		{
            return;
		}

		base.OnAnimationEvent(eventName);
	}
}
