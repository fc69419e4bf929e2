/*
 * Runs a networked dragon boss fight on top of BaseEnemy. OnPhotonInstantiate rewires the
 * inherited state machine: the dragon starts asleep, wakes once every room player has entered the
 * area trigger, and from then on only idles between special attacks. The master client picks each
 * special in ChooseSpecial, stores it with a random variant value in the state machine, and sends
 * both by RPC so other clients play the same variant. Animation events drive the effects, the hit
 * checks against named trigger colliders, and the end of each special. A rage timer counts up on
 * the master and is streamed to the other clients; when it runs out, the dragon casts a kill
 * debuff.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using FiniteStateMachineList;

public class NetworkDragonBoss : BaseEnemy
{
	/// <summary>
	/// Level used when NetworkGameManager.Level is still 0 at spawn.
	/// </summary>
	private const byte minDragonLevel = 20;

	/// <summary>
	/// Seconds of active fighting before RageFactor reaches 1 and ChooseSpecial switches to the
	/// kill debuff.
	/// </summary>
	public float rageTime = 160;

	public Transform jawAttachPoint;
	public ParticleSystem debuffEffectPrefab;
	public ParticleSystem specialRanged1EffectPrefab;
	public ParticleSystem special4EffectPrefab;
	public ParticleSystem flyingAttackEffectPrefab;
	public ParticleSystem specialMelee1EffectPrefab;
	public GameObject flyingAttackGroundEffectPrefab;
	public GameObject flyingPreAttacGroundEfectPrefab;
	public ParticleSystem groundPilukaEffectPrefab;
	public Transform pilukaEffectPosition;
	public Transform melee1AttachPoint;

	private ParticleSystem specialRanged1Effect;
	private ParticleSystem special4Effect;
	/// <summary>
	/// Attack trigger objects under "AttackColliders", keyed by object name. AttackEnemies and
	/// DragonLandedAttack look up hit areas here, so child names must match the keys built from
	/// special names and random values.
	/// </summary>
	private Dictionary<string, GameObject> colliderDict = new Dictionary<string, GameObject>();
	/// <summary>
	/// Highlight objects under "DragonAttacksHighlights", keyed by name, faded in and out by
	/// ShowHighlightEffect before some attacks.
	/// </summary>
	private Dictionary<string, GameObject> highlightsDict = new Dictionary<string, GameObject>();
	private GameObject attackColliders;
	private GameObject highlightAttack;
	/// <summary>
	/// Seconds of rage time accumulated; only the master advances it, and others receive it through
	/// OnPhotonSerializeView.
	/// </summary>
	private float timePassed = 0f;
	private float dragonBirthTime;
	private float lastDragonAttackTime;
	private bool blinkEffectStart = false;
	/// <summary>
	/// Next HP fraction that triggers a flight phase; it is lowered by 0.2 each time, so the
	/// thresholds run 0.81, 0.61, 0.41, 0.21, 0.01.
	/// </summary>
	private float healthChecker = 0.81f;
	/// <summary>
	/// SyncLifeTime of the last hurt-all special, used for its cooldown.
	/// </summary>
	private float lastHurtAllSpecial;

	/// <summary>
	/// Position saved when the flight phase lifts off and restored on landing.
	/// </summary>
	private Vector3 pos;

	public PhotonView photonView {
		get { return PhotonView.Get (this); }
	}

	//======== Room Properties ========

	public float GetProperty (string name)
	{
		// The value must already exist and be stored as a float, or the cast throws.
		return (float)PhotonNetwork.room.customProperties [name];
	}

	public void SetProperty (string name, float value)
	{
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.room.customProperties;
		properties [name] = value;
		PhotonNetwork.room.SetCustomProperties (properties);
	}

	public void AddValueToProperty (string name, float value)
	{
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.room.customProperties;
		// Read, add, write back: the key must already hold a float.
		properties [name] = (float)properties [name] + value;
		PhotonNetwork.room.SetCustomProperties (properties);
	}

	/// <summary>
	/// Left empty so BaseEnemy setup waits for OnPhotonInstantiate, which calls base.Awake itself.
	/// </summary>
	protected override void Awake ()
	{
	}

	void OnPhotonInstantiate (PhotonMessageInfo info)
	{
		// Base setup must run first, because everything below edits the state machine it builds.
		base.Awake ();
		dragonBirthTime = Time.time;

		if (NetworkGameManager.Level == 0)
			NetworkGameManager.Level = minDragonLevel;
		SetLevel (NetworkGameManager.Level);

		highlightAttack = GameObject.Find ("DragonAttacksHighlights");
		// Every descendant is stored by name; Dictionary.Add throws if two children share a name.
		foreach (Transform child in highlightAttack.GetComponentsInChildren<Transform>()) {
			if (child.gameObject.Equals ("DragonAttacksHighlights"))
				continue;
			highlightsDict.Add (child.gameObject.name, child.gameObject);
		}

		lastDragonAttackTime = SyncLifeTime ();

		attackColliders = GameObject.Find ("AttackColliders");
		foreach (Transform child in attackColliders.GetComponentsInChildren<Transform>()) {
			if (child.gameObject.Equals ("AttackColliders"))
				continue;
			colliderDict.Add (child.gameObject.name, child.gameObject);
		}

		// The run state is emptied and idle loses its run and attack transitions, so the dragon
		// never chases and leaves idle only through a special.
		stateMachine.GetStateByName (StateId.Run).Clear ();

		FiniteStateMachineList.State idleState = stateMachine.GetStateByName (StateId.Idle)
				.RemoveTransition (TransitionID.idleToRun)
				.RemoveTransition (TransitionID.idleToAttack);

		stateMachine.GetStateByName (StateId.Attack).ResetCurrentActions ();

		State specialState = stateMachine.GetStateByName (StateId.Special);

		idleState.ResetEntryActions (new StateAction[] { PlayAnimationAction ("idleBattle") });

		FiniteStateMachineList.Transition toSpecial = Transition.ToState (specialState, TransitionID.idleToSpecial)
				.WithCondition (new DelegateCondition (() => {
			// Only the master decides, at most about once per second of SyncLifeTime; a null pick
			// keeps the dragon idle and it retries later.
			if (PhotonNetwork.isMasterClient && SyncLifeTime () - lastDragonAttackTime > 1f) {
				lastDragonAttackTime = SyncLifeTime ();

				long rand;
				Special nextSpec = ChooseSpecial (out rand);
				if (nextSpec != null) {
					stateMachine [StateDataID.Special] = nextSpec;
					stateMachine [StateDataID.RandomForSpecial] = rand;

					// Others receive the same special id and random value, so they choose the same
					// animation and collider variant.
					photonView.RPC ("NetworkStartSpecial", PhotonTargets.Others, CurrentSpecial.Id, rand);
					return true;
				}
			}
			return false;
		}));

		idleState.AddTransitionsAfter (toSpecial);

		// Death
		stateMachine.GetStateByName (StateId.Death).ResetEntryActions (new StateAction[] {
			new DelegateAction (() => {
				DelegateNotificationCenter.DefaultCenter.PostNotification (this, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
				// Cancels every pending invoke on this object, including the repeating
				// AttackEnemies of the ranged fire.
				CancelInvoke ();

				// Picks death animation 1 to deathCount, since Range's int upper bound is
				// exclusive.
				PlayAnimation (animationRunner.deathAnimationName + (UnityEngine.Random.Range(0, deathCount) + 1));
				_bloodEffect.Play ();
				Destroy (hudHealthBar.gameObject);

				colliderDict.Clear ();
				Destroy (attackColliders);
			})
		});

		// sleep
		State sleepState = State.WithName (StateId.Sleep)
				.AddEntryActions (new StateAction[] {
			new DelegateAction (() => {
				PlayAnimation ("flightStart");
				// While asleep the dragon is not an enemy-type unit and takes no damage.
				type = UnitType.None;
				godMode = true;
				UIManager.TheMainUI.DragonStats.gameObject.SetActive(false);
			})
				});

		// awake
		State awakeState = State.WithName (StateId.Awake, EventID.OnAwakeFinished)
			.AddEntryActions (new StateAction[] {
			new DelegateAction (() => {
				// The master tells other clients to finish waking; locally the "AwakeFinished"
				// animation event pushes the same event.
				if (PhotonNetwork.isMasterClient)
					photonView.RPC ("NetworkPushEvent", PhotonTargets.Others, (byte)EventID.OnAwakeFinished);

				UIManager.TheMainUI.DragonStats.gameObject.SetActive(true);
				UIManager.TheMainUI.DragonStats.timeLabel.text = AnimationHelper.ConvertTime(rageTime);

				PlayAnimation("awakeFlightFinish");
			}),
		}).AddExitActions (new StateAction[] {
			new DelegateAction (() => {
				// Starts the hurt-all cooldown from the moment the fight begins rather than from
				// spawn.
				lastHurtAllSpecial = SyncLifeTime();
				type = UnitType.Enemy;

				godMode = false;

				UIManager.TheMainUI.DragonStats.gameObject.SetActive(true);
			})
		});

		Transition sleepToAwake = TransitionEvent.ToState (awakeState, TransitionID.toAwake)
				.OnEvents (EventID.OnSleepFinished);

		Transition awakeToIdle = TransitionEvent.ToState (idleState, TransitionID.toIdleAfterAwake)
				.OnEvents (EventID.OnAwakeFinished);

		// Sleep moves to awake on OnSleepFinished, and awake moves to idle on OnAwakeFinished.
		stateMachine.AddEventTransitions (awakeToIdle, sleepToAwake);

		//Remove toFullIdle
		stateMachine.RemoveTransitionEvent (TransitionID.toFullIdle);

		// Start state change
		stateMachine.StartFrom (sleepState);

		// Sleep to awake
		Transition toAwake = Transition.ToState(awakeState, TransitionID.sleepToAwake)
			.WithCondition(new DelegateCondition(() => {
				// Wakes only when the count of players inside the area trigger equals the room's
				// player count; the trigger is then switched off.
				if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null && NetworkAreaTrigger.PlayersInArea == PhotonNetwork.room.playerCount) {
					NetworkAreaTrigger.colliderTrigger.enabled = false;
					return true;
				}
				return false;
			}));

		sleepState.AddTransitionsBefore(toAwake);
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		// special4 is the hurt-all animation, played here at 1.5 times speed.
		animationRunner.animation ["special4"].speed = 1.5f;

		// The world-space health bar is hidden; health shows in the DragonStats UI instead.
		hudHealthBar.gameObject.SetActive (false);
	}

	// Update is called once per frame
	protected override void Update ()
	{
		base.Update ();

		// The rage clock runs only during combat, and only on the master.
		if (PhotonNetwork.isMasterClient && !InState(StateId.Sleep) && !InState(StateId.Awake) && !InState(StateId.Death)) {
			timePassed += Time.deltaTime;
		}
		if (timePassed > 0) {
			// Shows the remaining rage time: with rageTime 160 and timePassed 40, RageFactor is
			// 0.25 and the label shows 120 seconds.
			UIManager.TheMainUI.DragonStats.timeLabel.text = AnimationHelper.ConvertTime ((1 - RageFactor) * rageTime);
		}

		// Starts the blink once, when under 10 seconds remain.
		if ((1 - RageFactor) * rageTime < 10 && !blinkEffectStart) {
			blinkEffectStart = true;
			UIManager.TheMainUI.DragonStats.BlinkEffect (true);
		}

	}

	/// <summary>
	/// Priority: rage over, then hurt-all off cooldown, then a newly crossed HP threshold, then a
	/// weighted roll. rand carries the variant and defaults to 0 or 1.
	/// </summary>
	Special ChooseSpecial (out long rand)
	{
		rand = UnityEngine.Random.Range(0, 2);

		if (RageFactor >= 1) {
			// Pushes timePassed far negative, so RageFactor clamps to 0 and the label stops
			// updating; the debuff is chosen once.
			timePassed = - 100000;
			return GetSpecialById (SpecialID.SpecialKillDebuff);
		}

		Special specUsarua = GetSpecialById (SpecialID.SpecialHurtAll);
		if (SyncLifeTime () - lastHurtAllSpecial > specUsarua.cooldown) {
			return specUsarua;
		}

		// Crossing a threshold launches a flight phase and lowers the threshold by 0.2. For
		// example, at 70% HP with healthChecker 0.81 it becomes 0.61, and the next flight needs HP
		// below 61%.
		if (HpPercent < healthChecker) {
			healthChecker -= 0.2f;

			// Picks one of eight fixed digit sequences; ShootFireBall reads it one decimal digit
			// per fireball as a sector number.
			int randPos = Random.Range(0, 10);
			if (randPos < 1)
				rand = 506413250;
			else if (randPos < 2)
				rand = 523165310;
			else if (randPos < 3)
				rand = 105346210;
			else if (randPos < 4)
				rand = 534065301;
			else if (randPos < 5)
				rand = 106301053;
			else if (randPos < 6)
				rand = 65314205;
			else if (randPos < 7)
				rand = 150310245;
			else
				rand = 426503515;

			return GetSpecialById (SpecialID.FlightPhase);
		}

		// Rates are summed in order: with rates 0.3 and 0.5 and val 0.6, the first spec is passed
		// (0.3) and the second taken (0.8). A melee spec with no enemy in attackRange, or any id
		// not handled here, falls through to later specs; if none is taken, null is returned.
		float val = UnityEngine.Random.value;
		float tmpRate = 0f;
		foreach (Special spec in specials) {
			tmpRate += spec [SpecialParameterType.rate];
			if (val < tmpRate) {
				switch (spec.Id) {
				case SpecialID.SpecialMelee1:
					if (UnitCollection.FindEnemiesInRangeFromPosition (this, transform.position, attackRange).Count > 0) {
						return spec;
					}
					break;
				case SpecialID.SpecialMelee2:
					if (UnitCollection.FindEnemiesInRangeFromPosition (this, transform.position, attackRange).Count > 0) {
						// Variant 1 to 3 for the "specialMelee2_" animation and collider.
						rand = UnityEngine.Random.Range (1, 4);
						return spec;
					}
					break;
				case SpecialID.SpecialRange1:
					// Variant 3 half the time, and 1 or 2 a quarter each.
					float tmpRange = UnityEngine.Random.Range (0f, 1f);
					if (tmpRange < 0.5f)
						rand = 3;
					else if (tmpRange < 0.75f)
						rand = 1;
					else
						rand = 2;
					return spec;
				}
			}
		}
		return null;
	}

	protected override void StartSpecial ()
	{
		base.StartSpecial ();

		if (IsCurrentSpecial (SpecialID.SpecialHurtAll)) {
			PlayAnimation ("special4");
		} else if (IsCurrentSpecial (SpecialID.SpecialKillDebuff)) {
			// The kill debuff is only chosen once the rage timer has run out, so it is logged as a
			// timeout loss.
			Statistics.AddFlurryEvent ("Raid", "LoseReason", RaidLoseReason.TimeOut, "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);

			PlayAnimation ("deathBuff");

			ParticleSystem effect = Instantiate (debuffEffectPrefab, jawAttachPoint.position, Quaternion.identity) as ParticleSystem;
			effect.transform.parent = jawAttachPoint;
			effect.transform.localPosition += new Vector3(-40f, -50f, 0);
			Destroy (effect, 5);
		} else if (IsCurrentSpecial (SpecialID.FlightPhase)) {
			PlayAnimation ("flightStart");
		} else if (IsCurrentSpecial (SpecialID.SpecialMelee1)) {
			// Highlights the hit area before the attack lands; names built from rand must exist in
			// highlightsDict.
			StartCoroutine(ShowHighlightEffect(0.3f, highlightsDict["SpecialMelee1"]));
			PlayAnimation ("specialMelee1");
			ParticleSystem effect = Instantiate (specialMelee1EffectPrefab, melee1AttachPoint.position, Quaternion.identity) as ParticleSystem;
			effect.transform.parent = melee1AttachPoint;
			Destroy (effect.gameObject, 4f);
		} else if (IsCurrentSpecial (SpecialID.SpecialMelee2)) {
			PlayAnimation ("specialMelee2_" + stateMachine[StateDataID.RandomForSpecial]);
		} else if (IsCurrentSpecial (SpecialID.SpecialRange1)) {
			StartCoroutine(ShowHighlightEffect(0.3f, highlightsDict["SpecialRange1_" + stateMachine[StateDataID.RandomForSpecial]]));
			PlayAnimation ("specialRanged1_" + stateMachine [StateDataID.RandomForSpecial]);
		}
	}

	public override void StopSpecial ()
	{
		// These effects were parented to the jaw in OnAnimationEvent and are removed after a
		// delay.
		if (IsCurrentSpecial (SpecialID.SpecialRange1)) {
			Destroy (specialRanged1Effect.gameObject, 2.0f);
		} if (IsCurrentSpecial (SpecialID.SpecialHurtAll)) {
			// Restarts the hurt-all cooldown.
			lastHurtAllSpecial = SyncLifeTime ();
			Destroy (special4Effect.gameObject, 5.0f);
		}

		base.StopSpecial ();
	}

	void FlyBack ()
	{
		PlayAnimation ("flightFinish");
	}

	protected override void OnAnimationEvent (string eventName)
	{

		if (IsCurrentSpecial (SpecialID.SpecialRange1)) {
			if (eventName == "FireStarted") {
				specialRanged1Effect = Instantiate (specialRanged1EffectPrefab, jawAttachPoint.position, Quaternion.identity) as ParticleSystem;
				specialRanged1Effect.transform.parent = jawAttachPoint;
				specialRanged1Effect.transform.localRotation = Quaternion.Euler (30, 270, 0);
				specialRanged1Effect.transform.localPosition += new Vector3(-40f, -50f, 0);
					// Cancelling first keeps a repeated FireStarted from stacking two damage
					// loops; damage ticks every 0.6 s after a 1.5 s delay until AttackFinished.
					CancelInvoke ("AttackEnemies");
					InvokeRepeating ("AttackEnemies", 1.5f, 0.6f);
			} else if (eventName == "AttackFinished") 
			{
				PlayIdleAnimationAction ().Perform();
				CancelInvoke("AttackEnemies");
				StopSpecial ();
			}
		} else if (IsCurrentSpecial (SpecialID.SpecialHurtAll)) {
			if (eventName == "AttackStarted") {
				special4Effect = Instantiate (special4EffectPrefab, jawAttachPoint.position, Quaternion.identity) as ParticleSystem;
				special4Effect.transform.parent = jawAttachPoint; 
				special4Effect.transform.localRotation = Quaternion.Euler (0, 270, 0);
			} else if (eventName == "ApplyDamage") {
				AttackEnemies ();
			} else if (eventName == "AttackFinished") {
				PlayIdleAnimationAction ().Perform();
				StopSpecial ();
			}
		} else if (IsCurrentSpecial (SpecialID.FlightPhase)) {
			if (eventName == "PrepareToFly") {
				godMode = true;
			} else if (eventName == "FlyStarted") {
				// The dragon is moved 1000 units along its own forward axis while flying and put
				// back at the saved position after the landing attack.
				pos = transform.position;
				transform.Translate (0, 0, 1000);

				StartCoroutine("ShootFireBall");
			} else if (eventName == "DragonLanded") 
			{
				DragonLandedAttack ();
				transform.position = pos;
			} else if (eventName == "FlightFinished") {
				godMode = false;
				StopSpecial ();
			}
		} else if (IsCurrentSpecial (SpecialID.SpecialKillDebuff)) {
			if (eventName == "StartDebuff") {
				AttackEnemies ();
			} else if (eventName == "AttackFinished") {
				StopSpecial ();
			}
		} else {
			base.OnAnimationEvent (eventName);
			
			// In this branch DragonLanded uses DragonLandedAttack's default knockback and
			// multiplier.
			if (eventName == "AttackFinished") 
			{
				StopSpecial ();	
			}
			if (eventName == "DragonLanded") 
			{
				DragonLandedAttack ();
			} 
			if (eventName == "AwakeFinished") {
				// Local source of OnAwakeFinished, which moves the machine from awake to idle.
				stateMachine.PushEvent (EventID.OnAwakeFinished);
			}
		}
	}

	/// <summary>
	/// Hits only the local hero inside the "SpecialMelee1" area. It uses knockback 10 and
	/// multiplier 1.5 by default, or the flight special's knockback and ground multiplier during a
	/// flight phase.
	/// </summary>
	void DragonLandedAttack ()
	{
		float knockPower = 10f;
		float damageMultiplayer = 1.5f;
		if (IsCurrentSpecial (SpecialID.FlightPhase)) {
			knockPower = CurrentSpecial [SpecialParameterType.knockback];
			damageMultiplayer = CurrentSpecial [SpecialParameterType.groundDamageMultiplier];
		}

		if (DragonAttackTrigger.IsInside (colliderDict["SpecialMelee1"].collider, Hero.Position)) {
			
			ApplyDamageOnUnit (Hero.Unit, knockPower, damageMultiplayer);
			Camera.main.GetComponent<CameraFollowTargets>().ShakeCamera(0.4f, 0.2f);
		}

		ParticleSystem eff = Instantiate(groundPilukaEffectPrefab, pilukaEffectPosition.position, pilukaEffectPosition.rotation) as ParticleSystem;
		Destroy(eff, 3f);
	}

	IEnumerator ShootFireBall ()
	{
		// Gives the lift-off time before the first fireball.
		yield return new WaitForSeconds(3.0f);

		// Sectors are read lowest digit first: with 123 and three balls, they land on sectors 3,
		// 2, then 1.
		long tmpRand = (long)stateMachine [StateDataID.RandomForSpecial];
		long rand = tmpRand % 10;
		for (int i = 0; i < CurrentSpecial[SpecialParameterType.ballCount]; i++) {
			tmpRand = tmpRand / 10;

			if (IsDead) {
				yield return null;
			}

			Vector3 fireEffectPosition = colliderDict ["SpecialFlight_" + rand].transform.position;
			float randPos = Random.Range (-1f, 1f);
			
			// The fireball starts 15 units above the sector with up to 1 unit of sideways jitter
			// and falls at speed 9; iTween then calls FireBallArrived on this object with the
			// target point and sector.
			ParticleSystem flyingAttackEffect =  Instantiate (flyingAttackEffectPrefab, fireEffectPosition + new Vector3(randPos, 15f, 0), Quaternion.identity) as ParticleSystem;
			iTween.MoveTo (flyingAttackEffect.gameObject, iTween.Hash ("position", fireEffectPosition, "speed", 9f,  "easetype", iTween.EaseType.linear, "oncomplete", "FireBallArrived", "oncompletetarget", gameObject, "oncompleteparams", new object[]{fireEffectPosition, rand}));
			GameObject gEffect = Instantiate (flyingPreAttacGroundEfectPrefab, fireEffectPosition + new Vector3(randPos, 0, 0), Quaternion.identity) as GameObject;

			rand = tmpRand % 10;

			Destroy (flyingAttackEffect.gameObject, 2f);
			Destroy (gEffect, 1.5f);

			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.0f));
		}

		// Landing starts half a second after the last fireball.
		Invoke ("FlyBack", 0.5f);
	}

	void FireBallArrived (object[] param)
	{
		Vector3 pos = (Vector3) param[0];
		long sector = (long)param[1];
		GameObject tmpSphere = Instantiate (flyingAttackGroundEffectPrefab, pos, Quaternion.identity) as GameObject;
		Destroy (tmpSphere, 2.5f);

		// Stored so AttackEnemies checks the "SpecialFlight_" collider of the sector this ball
		// hit.
		stateMachine [StateDataID.SectorForSpecial] = sector;
		AttackEnemies ();
	}

	/// <summary>
	/// Each client tests only its own Hero against the current special's hit collider, so damage is
	/// applied locally per player.
	/// </summary>
	protected override void AttackEnemies ()
	{
		float damageMultiplayer = CurrentSpecial [SpecialParameterType.damageMultiplier];
		float knockPower = CurrentSpecial [SpecialParameterType.knockback];

		if (IsCurrentSpecial (SpecialID.FlightPhase)) {
			if (DragonAttackTrigger.IsInside (colliderDict["SpecialFlight_" + stateMachine[StateDataID.SectorForSpecial]].collider, Hero.Position)) {
				ApplyDamageOnUnit (Hero.Unit, knockPower, damageMultiplayer);
			}
		} else if (IsCurrentSpecial (SpecialID.SpecialMelee2)) {
			if (DragonAttackTrigger.IsInside (colliderDict["SpecialMelee2_" + stateMachine[StateDataID.RandomForSpecial]].collider, Hero.Position)) {
				ApplyDamageOnUnit (Hero.Unit, knockPower, damageMultiplayer);
			}
		} else if (IsCurrentSpecial (SpecialID.SpecialRange1)) {
			if (DragonAttackTrigger.IsInside (colliderDict["SpecialRanged1_" + stateMachine[StateDataID.RandomForSpecial]].collider, Hero.Position)) {
				ApplyDamageOnUnit (Hero.Unit, knockPower, damageMultiplayer);
			}
		} else if (IsCurrentSpecial (SpecialID.SpecialKillDebuff)) {
			if (DragonAttackTrigger.IsInside (colliderDict["SpecialKillDebuff"].collider, Hero.Position)) {
				// The debuff goes on the local hero; the effect is also shown on every other hero,
				// skipping the dragon.
				Buff.AddBuff (Hero.Unit, new DragonKillDebuff (Hero.Unit, CurrentSpecial [SpecialParameterType.damagePercent], "DragonDebuffFx"));
				
				GameObject eff = (GameObject)Resources.Load("DragonDebuffFx");
				foreach (BaseUnit u in UnitCollection.GeHeroes()) {
					if (u.gameObject != Hero.Unit.gameObject && u.gameObject != gameObject && eff != null) {
						ScrollMagic.BaseAbility (eff, null, u, 100000);
					}
				}
			}
		} else {
			// Other specials use the collider named after the special itself.
			if (DragonAttackTrigger.IsInside (colliderDict[CurrentSpecial.name].collider, Hero.Position)) {
				ApplyDamageOnUnit (Hero.Unit, knockPower, damageMultiplayer);
			}
		}
	}

	public override bool ApplyDamage (float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		// Incoming knockback is ignored: the dragon is pushed with power 0 along its back.
		bool result = base.ApplyDamage (damage, -transform.forward, 0f, aggressor);

		if (result) {
			// Forwarded only when base.ApplyDamage returns true; receivers use NetworkApplyDamage,
			// which does not resend.
			photonView.RPC("NetworkApplyDamage", PhotonTargets.Others, damage);
		}

		UIManager.TheMainUI.DragonStats.healthBar.sliderValue = Hp / BaseStats.hp;
		return result;
	}

	[PunRPC]
	void NetworkPushEvent (byte eventName)
	{
		// Events that arrive after death are dropped.
		if (!IsDead)
			stateMachine.PushEvent ((EventID)eventName);
	}
	
	[PunRPC]
	void NetworkApplyDamage (float damage)
	{
		// Applies the mirrored damage without an aggressor and without sending an RPC back.
		base.ApplyDamage (damage, -transform.forward, 0f, null);
		UIManager.TheMainUI.DragonStats.healthBar.sliderValue = Hp / BaseStats.hp;
	}

	[PunRPC]
	void NetworkStartSpecial (byte specialId, long rand)
	{
		// Mirrors the master's pick, entering Special with the same special and random value.
		stateMachine.PushEvent (EventID.OnSpecial, StateId.Special, GetSpecialById ((SpecialID)specialId), StateDataID.RandomForSpecial, rand);
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		// The read order must match the write order; the writer's values overwrite the reader's
		// local copies.
		if (stream.isWriting) {
			stream.SendNext (healthChecker);
			stream.SendNext (lastDragonAttackTime);
			stream.SendNext (timePassed);
		} else {
			healthChecker = (float)stream.ReceiveNext ();
			lastDragonAttackTime = (float)stream.ReceiveNext ();
			timePassed = (float)stream.ReceiveNext ();
		}
	}

	private float RageFactor {
		// Lerp clamps its factor, so the result stays in 0..1 even when timePassed is negative or
		// beyond rageTime.
		get { return Mathf.Lerp (0, 1, timePassed / rageTime); }
	}
	private IEnumerator ShowHighlightEffect (float delayToHide, GameObject effect)
	{
		// Alpha changes by elapsed time, so starting from 0 each fade takes about one second, with
		// delayToHide seconds held at full.
		Renderer rend = effect.GetComponent<Renderer>();
		Color col = rend.material.GetColor("_TintColor");

		while (col.a < 1) {
			col.a += Time.deltaTime;
			rend.material.SetColor("_TintColor", col);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(delayToHide);

		while (col.a > 0) {
			col.a -= Time.deltaTime;
			rend.material.SetColor("_TintColor", col);
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnPhotonCustomRoomPropertiesChanged ()
	{
	}

	private float SyncLifeTime() {
		// Seconds since OnPhotonInstantiate on this client.
		return Time.time - dragonBirthTime;
	}
}
