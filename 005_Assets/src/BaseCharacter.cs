/*
 * Turns a BaseUnitCharacter into a controllable hero by extending its state machine. Awake finds
 * the sibling unit, routes damage and death to HUD updates, adds an Evasion state and a randomly
 * timed "idleFun" animation in Idle, and, when networked and owned, sends both to other clients
 * through Photon RPCs. Evasion(position) charges hero mana and pushes OnEvasion with a direction.
 * The Evasion state's entry action turns that into a roll, a speed buff and a nav destination, and
 * OnEvasionStop brings the unit back to Idle. ProcessHeroView copies account data (exp or level,
 * skill levels, equipment) onto the unit.
 */
using System;
using UnityEngine;
using FiniteStateMachineList;
using Common.Types;
using Obravel.Storage.Unity3d;
using CommonNameSpace;
using Common;

public class BaseCharacter : MonoBehaviour 
{
	/// <summary>
	/// Nav agent speed captured in AddEvasion during Awake; Buddy compares against it to tell
	/// whether its speed boost is active.
	/// </summary>
	protected float defaultUnitSpeed;

	[HideInInspector]
	public BaseUnitCharacter unit;
	private HeroUIStats _statsManager = null;
	/// <summary>
	/// A non-null panel is subscribed to both HP and MP change events, and null unsubscribes the
	/// previous panel. unit must already be set, so assign this only after Awake.
	/// </summary>
	public HeroUIStats StatsManager
	{
		get { return _statsManager; }
		set
		{
			HeroUIStats previous = _statsManager;
			_statsManager = value;
			if (value != null)
			{
				unit.OnChangeMp += StatsManager.UpdateUnitStats;
				unit.OnChangeHp += StatsManager.UpdateUnitStats;
			}
			
			else if (previous != null)
			{
				unit.OnChangeMp  -= previous.UpdateUnitStats;
				unit.OnChangeHp  -= previous.UpdateUnitStats;
			}
		}
	} 

	[HideInInspector]
	public HeroView heroView;
	protected StateMachine stateMachine;

	/// <summary>
	/// Set to the Idle entry time, or to now plus cooldownFun after a fun animation. Example: a fun
	/// plays at t=100 and the new delay is 30, so the next one needs t &gt; 250 while idle.
	/// </summary>
	private float lastTimeFun ;
	private float cooldownFun = 120f;
	private float delayBeforeFun = 15f;
	/// <summary>
	/// 3% of the stats' Mana value, e.g. 200 gives 6 mana per roll.
	/// </summary>
	private float EvasionManaCost { get { return unit.GetCurrentStats.Mana * .03f; } }
	

	protected virtual void Awake()
	{
		unit = GetComponent<BaseUnitCharacter>();
		if (unit == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find unit for character controller.");
		}
		// The unit will alert the character to change the animation
		unit.onDamaged = GotHit;
		unit.type = UnitType.Hero;

		stateMachine = unit.stateMachine;


		// Each instance draws its own delay between 20 and 40 seconds; the delay is drawn again
		// after every fun animation.
		delayBeforeFun = UnityEngine.Random.Range(20f, 40f);
		// Must run before the Evasion state is looked up for the network hook below.
		AddEvasion();

		stateMachine.GetStateByName(StateId.Death).AddEntryActions(new DelegateAction(Died));

		State idle = stateMachine.GetStateByName(StateId.Idle);
		idle.AddEntryActions(new DelegateAction(()=>{lastTimeFun = Time.time;}))
			.AddCurrentActions(new DelegateAction(()=>{
				// Winged units never play the fun animation.
				if ( Time.time - lastTimeFun > delayBeforeFun && unit.Wings == null)
				{
					delayBeforeFun = UnityEngine.Random.Range(20f, 40f);
					lastTimeFun = Time.time + cooldownFun;
					BaseUnitAnimationRunner animationAttack = unit.animationRunner;
			            animationAttack.Play("idleFun");
			            // Re-queues the idle clip delayed by the length of idleFun. The Idle exit
			            // action interrupts this pending play if the state changes first.
			            animationAttack.Play(animationAttack.idleAnimationName, animationAttack.AnimationDuration("idleFun"));
			            if (AccountState.isNetwork)
			            {
			                PhotonView photonView = PhotonView.Get(this);
			                if (photonView != null && photonView.isMine)
			                {
				               // Only the owning client broadcasts, with position and yaw so other
				               // clients can place the unit.
				               photonView.RPC("NetworkFunIdle", PhotonTargets.Others, transform.position, transform.rotation.eulerAngles.y);
			                }
			            }
				}
			}))
			.AddExitActions(new DelegateAction(()=>{ unit.animationRunner.InterruptDelaingPlay(); }));

		if(AccountState.isNetwork)
		{
			PhotonView photonView = PhotonView.Get(this);
		    if (photonView.isMine)
		    {
		    	// For the owner, every evasion entry sends the direction that Evasion() stored in
		    	// the state data.
		    	stateMachine.GetStateByName(StateId.Evasion).AddEntryActions(new DelegateAction(()=>{
			      photonView.RPC("NetworkStartEvasion", PhotonTargets.Others, transform.position, transform.rotation.eulerAngles.y,stateMachine[StateDataID.EvasionDirection]);
			    }));
		    }
		}

	}

	/// <summary>
	/// Undoes the HUD subscription and removes the toEvasion event transition that AddEvasion
	/// registered.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (_statsManager != null
			&& unit != null)
		{
			unit.OnChangeMp  -= StatsManager.UpdateUnitStats;
			unit.OnChangeHp  -= StatsManager.UpdateUnitStats;
		}
		stateMachine.RemoveTransitionEvent(TransitionID.toEvasion);
	}

	protected virtual void Update()
	{
	}

	protected void AddEvasion()
	{
		defaultUnitSpeed = unit.navMeshAgent.speed;

		State idle = stateMachine.GetStateByName(StateId.Idle);
		
		State evasion = State.WithName(StateId.Evasion, EventID.OnEvasionStop, EventID.OnGotHit,EventID.OnSpecial,EventID.OnDeath,EventID.OnForcePosition)
			.AddEntryActions(new DelegateAction(()=> {
				string evasionAnimationName = unit.Wings == null ? unit.animationRunner.evasionAnimationName : "evasion_fly";
				// Base roll length of 3, plus the first FlyDistance stat found on equipped wings.
				float distance = 3;
				InvGameItem wings = heroView.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);
				if (wings != null) {
					foreach(var stat in wings.baseItem.stats) {
						if (stat.id == InvStat.Identifier.FlyDistance) {
							distance += stat.amount;
							break;
						}
					}
				} 
				BaseUnitAnimationRunner _animationRunner = unit.animationRunner;
				// A timed roll happens only if the clip exists and the unit is the hero or in
				// noobMode. Otherwise the unit simply runs to the same destination, with no buff
				// and no timer.
				if (_animationRunner.HasAnimation(evasionAnimationName) && (Hero.Is(unit) || unit.noobMode)) {
					
					float animationEvasionTimer = _animationRunner.AnimationDuration(evasionAnimationName);
					// The roll time is distance divided by (current speed + twice
					// unit.defaultUnitSpeed), and the clip is sped up to fit it. Example: distance
					// 3, speed 3.5 and default 3.5 give 3/10.5 ≈ 0.286 s, so a 0.5 s clip plays at
					// about 1.75×.
					float evasionSec = distance/(unit.navMeshAgent.speed + unit.defaultUnitSpeed*2f);
					_animationRunner.animation[evasionAnimationName].speed = animationEvasionTimer/evasionSec;
					
					Buff.AddBuff(unit, new SpeedBuff(unit, evasionSec, 2f, new StatsBonus(0, 0, 0,unit.BaseStats.def,unit.BaseStats.con, 0, 0)));
					unit.PlayAnimation(evasionAnimationName);
					if (unit.Wings == null) {
						unit.HideWeapon();
					}
					// Invoked by name. The exit action cancels it, so an interrupted roll cannot
					// push a late stop.
					Invoke("EvasionRollFinished", evasionSec);
				}
				else
				{
					unit.PlayRunAnimationAction().Perform();
				}
				// Direction comes from the event data pushed in Evasion().
				Vector3 direction = (Vector3)stateMachine[StateDataID.EvasionDirection];
				Vector3 destination = direction*distance + transform.position;
				unit.SetDestinationCorrected(destination);
				
			}))
			.AddCurrentActions(new DelegateAction(()=>{
				// Non-hero units end the roll on arrival; the hero relies on the
				// EvasionRollFinished timer.
				if( unit.Arrived().Test() && !Hero.Is(unit))
				{
					stateMachine.PushEvent(EventID.OnEvasionStop);
				}
			}))
			.AddExitActions(
				unit.StopUnitAction(),
				new DelegateAction(()=>{
					CancelInvoke("EvasionRollFinished");
					unit.ShowWeapon();
					// Drops any click queued during the roll so it is not acted on afterwards.
					stateMachine.ClearEvent(EventID.OnClick);
				}));
				

		// OnEvasion enters Evasion from any state handling event transitions; OnEvasionStop
		// returns to Idle.
		Transition toEvasion = TransitionEvent.ToStateOnEvents(evasion, TransitionID.toEvasion, EventID.OnEvasion);
		Transition toEvasionShop = TransitionEvent.ToStateOnEvents(idle, TransitionID.toEvasionShop, EventID.OnEvasionStop);
		stateMachine.AddStates(evasion).AddEventTransitions(toEvasion,toEvasionShop);
	}

	/// <summary>
	/// Returns true without charging if already evading. Only the hero pays mana, and a shortfall
	/// shows a HUD notice and returns false. Any queued OnEvasion is cleared, so only the latest
	/// direction is used. A position equal to the unit's own gives a zero direction, so the unit
	/// rolls in place.
	/// </summary>
	public virtual bool Evasion(Vector3 position)
	{
		if (unit == null)
			return false;
		if (unit.InState(StateId.Evasion))
			return true;
		if (Hero.Is(unit))
		{
			if(unit.Mana < EvasionManaCost)
			{
				AlertManager.AddHUDText(Language.Get("HUDText:Notification.NoMana"));
				return false;
			}
			else{
				unit.Mana-= EvasionManaCost;
			}
		}
		Vector3 direction = (position - transform.position).normalized;
		stateMachine.ClearEvent(EventID.OnEvasion);
		stateMachine.PushEvent(EventID.OnEvasion,StateDataID.EvasionDirection,direction);
		return true;
	}

	public virtual void EvasionStop()
	{
		stateMachine.PushEvent(EventID.OnEvasionStop);
	}

	/// <summary>
	/// HP and mana are always refilled to base. Only a dead unit gets OnResurect, cooldown reset
	/// and a GodModeBuff. StatsManager must be set, since its icon is used unconditionally.
	/// </summary>
	public virtual void Resurect()
	{
		unit.navMeshAgent.ResetPath();
		unit.Hp = unit.BaseStats.hp;
		unit.Mana = unit.BaseStats.mp;
		if (unit.IsDead) {
			stateMachine.ClearEvent(EventID.OnResurect);
			stateMachine.PushEvent(EventID.OnResurect);
			UIManager.TheMainUI.ResetAllColldowns();
			Buff.AddBuff(unit, new GodModeBuff(unit, 3));
		}
		StatsManager.icon.spriteName = unit.spriteName;
		StatsManager.icon.MakePixelPerfect();
		StatsManager.UpdateUnitStats();
		
	}

	protected virtual void GotHit()
	{
		if (StatsManager != null)
		{
			StatsManager.color.Reset();
			StatsManager.color.Play(true);
			StatsManager.UpdateUnitStats();
		}
	}
	
	private void Died()
	{
		if (Hero.Is(unit))
        {
			DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnDefeat);
        }

		// The dead icon is the unit's sprite name with the suffix "_d".
		if (StatsManager) {
			StatsManager.icon.spriteName = unit.spriteName +"_d";
		}
		unit.ChangeTargetOn(null);
	}

	/// <summary>
	/// percent is a fraction of max HP. Example: 0.25 with max 400 and hp 350 gives min(400, 450) =
	/// 400. Does nothing while dead.
	/// </summary>
	public void HealPercent(float percent)
	{
		if (unit.IsDead) { return; }
		float maxHealt = unit.BaseStats.hp;
		unit.Hp = Mathf.Min(maxHealt, unit.Hp + maxHealt * percent);
	}

	public void RestoreManaPercent(float percent)
	{
		if (unit.IsDead) { return; }
		float maxMana = unit.BaseStats.mp;
		unit.Mana = Mathf.Min(maxMana, unit.Mana + maxMana * percent);
	}

	/// <summary>
	/// Shows the account name, except for own buddies and in the tutorial, where the coloured hero
	/// type is shown instead.
	/// </summary>
	public string HUDName()
	{
		string name = heroView.AccountName;
		if ((this is Buddy && heroView.AccountId == AccountState.UserInfo.Id)
			|| InfoGameManager.current is TutorialGameManager)
		{
			name = heroView.Type.NameColored();
		}	
		return name;
	}

	private void EvasionRollFinished() {
		stateMachine.PushEvent(EventID.OnEvasionStop);
		unit.ShowWeapon();
	}

	/// <summary>
	/// The own hero rebuilds exp from zero so its level follows from exp; other heroes get their
	/// level set directly. Exactly three special slots are filled.
	/// </summary>
	public void ProcessHeroView(HeroView heroView, bool isOwnHero) {
		this.heroView = heroView;
		UpdateEquipment();
		unit.name = string.Format("{0} {1}", unit.GetHeroType(), heroView.AccountId);
		if (isOwnHero)
		{
			unit.ClearExp();
			unit.AddExp(heroView.Exp);
		}
		else
			unit.SetLevel(heroView.Level);
		
		for (int i = 0; i < 3; i++) 
			unit.specials[i].level = heroView.GetSkillLevel(i);
	}

	public void UpdateEquipment() {
		Inventory.UpdateEquipment(heroView.HeroInventory, unit, false);
	}
}
