/*
 * Drives an AI party member by extending BaseCharacter's state machine. It adds a Home state that
 * follows a slot beside the hero, target picking shared across the party, and automatic special
 * casting chosen from nearby enemies, party HP and mana, and cooldowns. Every Update recomputes
 * homePosition from the hero's future position and offset, clipped on the nav mesh, and caches the
 * distance that the Idle→Home conditions read. baseTooFarFromHero acts as a leash: it is set to 1
 * on entering Evasion and Home and to 13 on entering Attack and Run. Evasion and EvasionStop are
 * redirected so a buddy rolls toward home and then goes home.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;
using FiniteStateMachineList;
using Obravel.Storage.Unity3d;
using Obravel.Common.Unity3d;
using CommonNameSpace;

public class Buddy : BaseCharacter
{
	/// <summary>
	/// Seconds of idling after which the buddy returns home even inside the leash, if still more
	/// than minTooFarFromHero away.
	/// </summary>
	private const float inactivityTimeToHome = 1f;
	private const float DELTA_TIME_UPDATE_HOME_POSITION = 0.5f;

	private float maxTooFarFromHero = 13f;
	private float minTooFarFromHero = 1f;
	private float baseTooFarFromHero = 0f;
	
	/// <summary>
	/// From Home, the buddy may switch to Attack or Run only while home is closer than this.
	/// </summary>
	private float attackTooFarFromHero = 5f;
	/// <summary>
	/// float.MaxValue means not idling, which keeps the timed home condition false.
	/// </summary>
	private float inactivityStart = float.MaxValue;

	private Vector3 homePosition;
	private float homePositionDistance;
	private Vector3 homePositionOffset;

	/// <summary>
	/// Offset in the hero's local space. The setter places homePosition at once from the hero's
	/// current position, and the next Update refines it.
	/// </summary>
	public Vector3 HomePositionOffset 
	{
		get { return homePositionOffset; }
		set
		{
			homePositionOffset=value;
			homePosition = Hero.Position + Hero.Unit.transform.TransformDirection(homePositionOffset);
		}
	}
	
	/// <summary>
	/// Last cast time per ability type. Awake seeds each with now minus cooldown so every special
	/// starts ready.
	/// </summary>
	Dictionary<AbilityType, float> specialCooldownTime = new Dictionary<AbilityType, float>();
	private float lastTimeUpdateHomePostion;
	
	/// <summary>
	/// Slot 0 Directional, 1 Escape, 2 Buff, filled in Awake.
	/// </summary>
	private Special[] _liskSpecial;

	protected override void Awake()
	{
		base.Awake();

		baseTooFarFromHero = minTooFarFromHero;

		State idle = stateMachine.GetStateByName(StateId.Idle)
			.AddEntryActions(new DelegateAction(()=>{inactivityStart = Time.time;}))
			.AddExitActions(new DelegateAction(()=>{inactivityStart = float.MaxValue;}));
		idle.AddCurrentActions(FindTargetAction());


		// During an Escape special, aims ClickPosition. An archer targets an enemy beyond 70% of
		// attack range, otherwise its own spot; with attackRange 10, an enemy at 8 is targeted and
		// one at 5 is not. With no enemy, the buddy heads home.
		stateMachine.GetStateByName(StateId.Special).AddCurrentActions(new DelegateAction(()=>{
			if(unit.CurrentSpecial.type == AbilityType.Escape)
			{
				float distance;
				BaseUnit enemy = UnitCollection.GetShortDistanceToUnit(unit.transform.position, UnitType.Enemy, out distance);
				if (enemy != null)
				{
					if (unit.GetHeroType() == HeroType.Archer)
					{
						if (distance > unit.attackRange*.7f)
							stateMachine[StateDataID.ClickPosition] = enemy.transform.position;
						else
							stateMachine[StateDataID.ClickPosition] = unit.transform.position;
					}
					else
						stateMachine[StateDataID.ClickPosition] = enemy.transform.position;
				}
				else
					MoveToHomeAction().Perform();

			}
		}));
		State run = stateMachine.GetStateByName(StateId.Run);
		State attack = stateMachine.GetStateByName(StateId.Attack);

		stateMachine.GetStateByName(StateId.Special).AddCurrentActions(unit.RotateToTargetAction());
		
		StateAction CheckSpecialAction = CheckSpecial();
		// One action instance is shared by Idle and Run, on both entry and every tick.
		idle.AddEntryActions(CheckSpecialAction).AddCurrentActions(CheckSpecialAction);
		run.AddEntryActions(CheckSpecialAction).AddCurrentActions(CheckSpecialAction);

		stateMachine.GetStateByName(StateId.Evasion)
			.AddEntryActions(ChangeFarFromHeroRangeAction(minTooFarFromHero))
			.AddCurrentActions(MoveToHomeAction());
		attack.AddEntryActions(ChangeFarFromHeroRangeAction(maxTooFarFromHero));
		run.AddEntryActions(ChangeFarFromHeroRangeAction(maxTooFarFromHero));


		State home = State.WithName(StateId.Home)
			.AddEntryActions(
				unit.PlayRunAnimationAction(),
				MoveToHomeAction(),
				ChangeFarFromHeroRangeAction(minTooFarFromHero))	
			.AddCurrentActions(MoveToHomeAction())
			.AddExitActions(
				unit.StopUnitAction(), 
				new DelegateAction(()=>{
					// Turns to face along the hero's look direction over 0.1 s, rotating only
					// about y.
					iTween.LookTo (this.gameObject, iTween.Hash("looktarget", HomePosition +Hero.LookDirection,"time", 0.1f, "axis", "y"));

				} ));
					
		// Leaves Idle when home is farther than the current leash. These two transitions are
		// placed before Idle's existing ones.
		Transition fromIdleToHome = Transition.ToState(home, TransitionID.idleToHome)
			.WithCondition(new DelegateCondition(()=>{return (DistanceToHome  > baseTooFarFromHero); }));

		Transition fromIdleToHomeTimed = Transition.ToState(home, TransitionID.idleToHomeTimed)
			.WithCondition(new DelegateCondition(()=>{ return (Time.time - inactivityStart > inactivityTimeToHome);}))
			.And(new DelegateCondition(()=>{return (DistanceToHome  > minTooFarFromHero);}));

		// On arrival, records the home point reached in the state data.
		Transition fromHomeToIdle = Transition.ToState(idle, TransitionID.homeToIdle)
			.WithCondition(unit.Arrived())
			.WithActions(new DelegateAction(() =>
				{ 
					stateMachine[StateDataID.LastHomePosition] = HomePosition;
				}));

		
		idle.AddTransitionsBefore(fromIdleToHome, fromIdleToHomeTimed);
		home.AddTransitionsAfter(fromHomeToIdle);


		Transition ToggleHome = TransitionEvent.ToState(home, TransitionID.toHome)
			.OnEvents(EventID.OnGoHome);
		// Fights from Home only within attack range and while home is within attackTooFarFromHero.
		Transition fromHomeToAttack = Transition.ToState(attack, TransitionID.homeToAttack)
			.WithCondition(unit.InAttackRangeCondition(StateDataID.None))
			.And(new DelegateCondition(()=>{return DistanceToHome < attackTooFarFromHero;}));
		
		home.AddTransitionsAfter(fromHomeToAttack);

		Transition fromHomeToRun = Transition.ToState(run, TransitionID.homeToRun)
			.WithCondition(ToRunCondition())
			.And(new DelegateCondition(()=>{return DistanceToHome < attackTooFarFromHero;}));
		home.AddTransitionsAfter(fromHomeToRun);

		Transition fromIdleToRun = Transition.ToState(run , TransitionID.idleToRun)
			.WithCondition(ToRunCondition());

		// Replaces the base idleToRun with one that requires a living target.
		idle.RemoveTransition(TransitionID.idleToRun).AddTransitionsAfter(fromIdleToRun);
		
		stateMachine.AddStates(home).AddEventTransitions(ToggleHome);
		unit.visibleRange += 2;

		//mask NavMesh door1
		unit.navMeshAgent.walkableMask |= 1 << (NavMesh.GetNavMeshLayerFromName("Door1") & 0x1F);


		_liskSpecial = new Special[3] { null,null,null};
	
		_liskSpecial[2] = unit.AbilityWithType(AbilityType.Buff);
		_liskSpecial[0] = unit.AbilityWithType(AbilityType.Directional);
		_liskSpecial[1] = unit.AbilityWithType(AbilityType.Escape);

		// Requires all three ability types to exist on the unit.
		specialCooldownTime[AbilityType.Buff] = Time.time - _liskSpecial[2].cooldown;
		specialCooldownTime[AbilityType.Directional] = Time.time - _liskSpecial[0].cooldown;
		specialCooldownTime[AbilityType.Escape] = Time.time - _liskSpecial[1].cooldown;

	}


	/// <summary>
	/// If the unit has no target, it copies the first other party member's target. If the nearest
	/// enemy is within visibleRange, that enemy then replaces the copied target.
	/// </summary>
	protected DelegateAction FindTargetAction()
	{
		return new DelegateAction(()=>{
			if (!unit.HasTarget())
			{
				foreach (Buddy buddy in Hero.party)
				{
					if (buddy.unit != unit && buddy.unit.HasTarget())
					{
						unit.ChangeTargetOn(buddy.unit.TargetEnemy);
						unit.RotateToTargetAction().Perform();
						break;
					}
				}
				float distance = 0;
				BaseUnit nearestUnit = UnitCollection.GetShortDistanceToUnit(transform.position,
					UnitType.Enemy,out distance);

				if ( distance < unit.visibleRange)
				{
					unit.ChangeTargetOn(nearestUnit);
					unit.RotateToTargetAction().Perform();
				}
			}
		});
	}

	private DelegateCondition ToRunCondition()
	{
		return new DelegateCondition(()=>{
			if (unit.TargetEnemy != null && !unit.TargetEnemy.IsDead) { return true;}
			return false;
		});
	}

	/// <summary>
	/// Swaps in the first own hero that is neither the main hero nor already in the party. It
	/// spawns that hero's prefab at position into the same party slot and updates the account.
	/// Returns null and leaves the party unchanged if no hero qualifies.
	/// </summary>
	public static Buddy ChangeBuddy(Buddy buddy, UnityEngine.Vector3 position)
	{
		foreach (HeroView hero in AccountState.GetMyHeroes())
		{
			if (Hero.instance.heroView.Id != hero.Id && !Hero.BuddyInParty(hero.Id))
			{
				UIManager.Instance.RemoveHeroIcon(buddy);	
				Hero.party.Remove(buddy);
				GameObject newHeroPrefab = BaseGameManager.LoadPrefab(hero.Type);
				GameObject newHero = (GameObject) UnityEngine.Object.Instantiate(newHeroPrefab,position, Quaternion.identity);
				
				Hero.AddPartyMember(newHero.GetComponent<BaseUnit>(), hero, Hero.instance.heroView.GetBuddyIndex(buddy.heroView.Id));
				AccountState.UpdateHero(hero);
				AccountState.CurrentHero.ChangeParty(Hero.instance.heroView.GetBuddyIndex(buddy.heroView.Id), hero.Id);
				
				return newHero.GetComponent<Buddy>();
			}
		}
		
		return null;
	}	
    
    public Vector3 HomePosition { get { return homePosition; } }

	protected  float DistanceToHome { get { return homePositionDistance; } }
	
	/// <summary>
	/// Ignores the requested position and always rolls toward home.
	/// </summary>
	public override bool Evasion(Vector3 position)
	{
		return base.Evasion(HomePosition);
	}


	public override void EvasionStop()
	{
		stateMachine.ClearEvent(EventID.OnGoHome);
		stateMachine.PushEvent(EventID.OnGoHome);
	}

	/// <summary>
	/// The nav agent is disabled around the move so the dead buddy is teleported home before
	/// revival.
	/// </summary>
	public override void Resurect()
	{
		if (unit.IsDead) {
			unit.navMeshAgent.enabled = false;
			transform.position = HomePosition;
			unit.navMeshAgent.enabled = true;
		}
		base.Resurect();
		
	}

	protected override void Update()
	{
		UpdatePositionToHome();
		base.Update();
	}

	/// <summary>
	/// Casts along the nav mesh from the hero's future position to the offset point. If blocked, it
	/// keeps the hit point when that is over 0.4 from the hero. Otherwise it tries half the offset
	/// mirrored (2,0,-1 becomes -1,0,0.5), accepts that hit when over 0.3 away, and else keeps the
	/// previous homePosition.
	/// </summary>
	private void UpdatePositionToHome()
	{
			Vector3 point =  Hero.FuturePosition  +  Hero.Unit.transform.TransformDirection(homePositionOffset);
			NavMeshHit hit;
			if(NavMesh.Raycast(Hero.FuturePosition, point, out hit, unit.navMeshAgent.walkableMask))
			{
				if (Vector3.Distance(Hero.FuturePosition, hit.position) > 0.4)
                {
                    point = hit.position;
                }
				else{
					point  =  Hero.FuturePosition +  Hero.Unit.transform.TransformDirection(-0.5f * homePositionOffset);
					if(NavMesh.Raycast(Hero.FuturePosition, point, out hit, unit.navMeshAgent.walkableMask))
					{
						if (Vector3.Distance(Hero.FuturePosition, hit.position) > 0.3)
		                {
		                    point = hit.position;
		                }
						else
							point = homePosition;
					}
				}
				
			}
			homePosition = point;
			homePositionDistance = Vector3.Distance(homePosition, transform.position);
	}

	/// <summary>
	/// Ready when mana suffices, the skill is learned and the cooldown has passed since the last
	/// cast. Example: cooldown 10 and a cast at 50 means ready after t=60.
	/// </summary>
	bool CheckSpecialCooldownAndMana(Special special)
	{
		return unit.Mana >= special.ManaCost
			&& special.level > 0
			&& Time.time - special.cooldown > specialCooldownTime[special.type];
	}

	public void SetupSpecial(Special special)
	{
		
		unit.Special(special);
		specialCooldownTime[special.type] = Time.time;
	}
	
	/// <summary>
	/// Priority order. A boss target prefers Buff, then Directional. Three or more enemies in
	/// attack range prefer Escape, then Directional. Below 50% HP with a boss or at least two
	/// enemies near, Escape. Otherwise Buff when the mage sees low party mana, the archer sees low
	/// party HP, or another hero sees five or more enemies.
	/// </summary>
	AbilityType GetPreferedSpecial(bool isBossInAttackRange, 
		int inAttackRange, int inVisibleRange, 
		bool directionalEnabled, bool escapeEnabled, bool buffEnabled)
	{
		if (isBossInAttackRange)
		{
			if (buffEnabled) { return AbilityType.Buff;}
			if (directionalEnabled) { return AbilityType.Directional;}
		}

		if (inAttackRange >= 3)
		{
			if (escapeEnabled) { return AbilityType.Escape;}
			if (directionalEnabled) { return AbilityType.Directional;}
		}

		if (unit.HpPercent < 0.5f)
		{
			if (isBossInAttackRange || inAttackRange >=2)
				if (escapeEnabled) { return AbilityType.Escape;}
		}

		if (buffEnabled)
		{
			if(unit.GetHeroType() == HeroType.Mage)
			{
				if( CanRestoreManaParty())
				{ 
					return AbilityType.Buff;
				}
			}
			else if(unit.GetHeroType() == HeroType.Archer)
			{
				if(CanHealthParty())
				{
					return AbilityType.Buff;
				}
			}
			else if(inVisibleRange >= 5)
			{
				return AbilityType.Buff;
			}

		}
		return AbilityType.None;
	}

	/// <summary>
	/// True as soon as the hero or any living buddy is below 40% HP.
	/// </summary>
	private bool CanHealthParty()
	{
		float minHealthPercentage = Hero.Unit.Hp/Hero.Unit.BaseStats.hp;
		if (minHealthPercentage < 0.4f)
			return true;
		foreach(Buddy buddy in Hero.party)
		{
			if (buddy.unit.IsDead){ continue;}
			float buddyHealthPercentage = buddy.unit.Hp/buddy.unit.BaseStats.hp;
			minHealthPercentage = Mathf.Min(buddyHealthPercentage, minHealthPercentage);
			if (minHealthPercentage < 0.4f)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Same check as CanHealthParty, using mana against base mp.
	/// </summary>
	private bool CanRestoreManaParty()
	{
		float minManaPercentage = Hero.Unit.Mana/Hero.Unit.BaseStats.mp;
		if (minManaPercentage < 0.4f)
				return true;
		foreach(Buddy buddy in Hero.party)
		{
			if (buddy.unit.IsDead){ continue;}
			float buddyManaPercentage = buddy.unit.Mana/buddy.unit.BaseStats.mp;
			minManaPercentage = Mathf.Min(buddyManaPercentage, minManaPercentage);
			if (minManaPercentage < 0.4f)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Skipped in tutorial, at home or while already casting. Buff is also blocked by
	/// BaseUnit.IsBuffUsed. Attack-range counts only grow while the unit has a target, and the boss
	/// flag depends on the current target alone, whatever its distance.
	/// </summary>
	public StateAction CheckSpecial()
	{
		return new DelegateAction(()=>{
			if (AccountState.isTutorial || AccountState.isHome || unit.InState(StateId.Special)) { return; }

			bool directionalEnabled = CheckSpecialCooldownAndMana(_liskSpecial[0]);
			bool escapeEnabled = CheckSpecialCooldownAndMana(_liskSpecial[1]);
			bool buffEnabled = CheckSpecialCooldownAndMana(_liskSpecial[2]) && !BaseUnit.IsBuffUsed;

			if (!directionalEnabled && !escapeEnabled && !buffEnabled) { return; }
			
			List<BaseUnit> units = UnitCollection.GetUnitByType(UnitType.Enemy);
			int inVisibleRange = 0;
			int inAttackRange = 0;
			bool isBossInAttackRange = false;
			foreach(BaseUnit u in  units)
			{
				if (u.IsDead) { continue; }

				float distance = Vector3.Distance(u.transform.position, unit.transform.position);

				if (distance < unit.visibleRange) { inVisibleRange++; }
				
				if (distance < unit.attackRange && unit.TargetEnemy != null) { inAttackRange ++; }
				
			}
			BaseEnemy enemy = unit.TargetEnemy as BaseEnemy;
			if (enemy != null)
			{
				if (enemy.IsBoss || enemy.IsPowerfullMob) {
					isBossInAttackRange = true;
				}
			}

			AbilityType  preferedSpecial = GetPreferedSpecial(isBossInAttackRange, inAttackRange, inVisibleRange, directionalEnabled,escapeEnabled, buffEnabled);
			
			
			if (preferedSpecial != AbilityType.None) {
				// Stops tweens on this object, such as the Home exit rotation, before casting.
				iTween.Stop(this.gameObject);
				SetupSpecial(unit.AbilityWithType(preferedSpecial));
			}

		});
	}

	
	/// <summary>
	/// Beyond 19.5 units from the hero (13 × 1.5), speed is multiplied by 4 only while at default,
	/// so repeated ticks do not compound; nearer, it is reset. The destination is set every tick.
	/// </summary>
	private StateAction MoveToHomeAction()
	{
		return new DelegateAction(()=>{
			if (Vector3.Distance(transform.position, Hero.Unit.transform.position) > maxTooFarFromHero * 1.5f)
			{
				if (unit.navMeshAgent.speed == defaultUnitSpeed)
					unit.navMeshAgent.speed *= 4f;
			}
			else
			{
				unit.navMeshAgent.speed = defaultUnitSpeed;
			}
			unit.SetDestinationCorrected(HomePosition);
		});
	}
	/// <summary>
	/// Each returned action sets the leash to the range captured when it was built.
	/// </summary>
	private StateAction ChangeFarFromHeroRangeAction(float range)
	{
		return new DelegateAction(()=>{
			baseTooFarFromHero = range;
		});
	}



}
