/*
 * Controls the player's main hero. One static instance reads mouse or touch input each frame and
 * turns it into events on its state machine. A static list of party buddies follows it, evades,
 * pauses and revives along with it. Awake registers the hero and adds click, loot, take, NPC and
 * level-up states with their event transitions; OnDestroy removes the click, loot, take and NPC
 * event transitions and clears the instance. Each Update calls HandleTouch, which raycasts the
 * screen point, classifies the hit and passes a TouchInfo to ProcessClick or ProcessDoubleClick;
 * these write into the state machine's shared data slots before pushing events. Points passed to
 * AddOverkillPoints fill a fury meter that decays after three quiet seconds and, past a
 * level-based threshold, adds a buff and a short slow-motion effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using Common.Types;
using Common;

/// <summary>
/// One component is expected per scene; if a second one wakes, Awake logs an error and then
/// replaces the static instance with itself.
/// </summary>
public class Hero : BaseCharacter {

    private const float allowedDistanceToNPC = 1.0f;

    #region Party

    /// <summary>
    /// Party buddies in slot order. The list is static and OnDestroy does not clear it, so every
    /// static helper below reads the same list.
    /// </summary>
    public static List<Buddy> party = new List<Buddy>();
    /// <summary>
    /// When true, HandleTouch counts every frame the button is held plus the release frame as a
    /// touch; when false, only the press frame counts.
    /// </summary>
    public bool enableHoldUpdate = true;
    /// <summary>
    /// When false, RegisterClick is never called, so a double tap never reaches ProcessDoubleClick
    /// and evasion by tap cannot start.
    /// </summary>
    public bool enableDoubleTap = true;
    /// <summary>
    /// While true, a click made in the Special state only updates the click slots (possibly to the
    /// last forced position) and triggers no movement or interaction.
    /// </summary>
    public static bool disableClickInSpecial = true;
    //GO text prefab
    [HideInInspector]
    public HUDText hudText;
    GameObject hudTextPrefab;
    public bool isOutOfCombat = true;

    /// <summary>
    /// Home offsets relative to the hero, chosen by the slot index given to AddPartyMember, so that
    /// index must be 0, 1 or 2.
    /// </summary>
    private static Vector3[] offsets = new Vector3[]{
        new Vector3(1, 0, -1),
        new Vector3(-1, 0, -1), 
        new Vector3(0, 0, -1)
    };

    #endregion

    #region FingerUpDrop

    /// <summary>
    /// Keeps static click history shared by all callers. The -1 start time can never match, because
    /// Time.time - (-1) is at least 1 second, well over the 0.3 second window.
    /// </summary>
    private class DoubleClickRecognission {
        private static float _doubleClickStart = -1;
        private static Vector2 _doubleClickPosition = new Vector2(-1, -1);
        ///<summary><c>True</c> if finger UP on the same location within 0.3 sec.</summary>
        public static bool RegisterClick(Vector2 position) {
            // Example: a release at 5.00 s at (100, 200) is stored. A second release at 5.25 s at
            // (130, 210) is 0.25 s later and about 32 pixels away, so it counts as a double click.
            // The history is then reset, so a third quick release starts a new pair instead of
            // counting again.
            if (Time.time - _doubleClickStart < 0.3f && Vector2.Distance(_doubleClickPosition, position) < 60) {
                Reset(); return true;
            } _doubleClickStart = Time.time; _doubleClickPosition = position; return false;
        }
        ///<summary>Clears the records.</summary>
        public static void Reset() {
            _doubleClickPosition = new Vector2(-1, -1);
            _doubleClickStart = -1;
        }
    }

    #endregion

    #region Properties

    private Transform _cacheTransform;

    /// <summary>
    /// Falls back to the world origin and logs an error when no hero exists, so callers get a
    /// vector even before SetHero has run.
    /// </summary>
    public static Vector3 Position {
        get { 
            if (instance == null) { 
                Obravel.Logger.Log.e("Hero unit not inited");
                return Vector3.zero;
            } else return instance.Transform.position;
        }
    }
    ///<summary>Forwards of the hero.</summary>
    public static Vector3 LookDirection { get { return instance.Transform.forward; } }

    ///<summary>Get or creates the Hero.Transform component.</summary>
    public Transform Transform {
        get { if (_cacheTransform == null) { _cacheTransform = transform; } return _cacheTransform; }
    }
    /// <summary>
    /// Returns null while no hero exists, which every static helper below checks through InState or
    /// direct tests.
    /// </summary>
    public static BaseUnitCharacter Unit { get { return instance == null ? null : instance.unit; } }

    /// <summary>
    /// OverkillEffects sets this to true after its slow-motion wait; the setter ignores writes when
    /// no hero exists.
    /// </summary>
    public static bool HasSuperPower {
        get { return instance.hasSuperPower; }
        set{ if (instance != null) instance.hasSuperPower = value; }
    }

    //[0-10] --> 1500 + 300*level
    //[11-20] --> 12000 + (level-11)*1350 
    //[21-30] --> 30000 + (level-21)*4500
    //[31-40] --> 80000 + (level-31)*10000
    private float OverKillFloor {
        // Worked values: level 5 gives 1500 + 5*300 = 3000, level 15 gives 12000 + 4*1350 = 17400,
        // and level 45 stays in the last branch at 80000 + 14*10000 = 220000, because there is no
        // upper cap. Note the jump from 4500 at level 10 to 12000 at level 11.
        get {
            if (unit.level < 11) {
                return 1500 + unit.level * 300;
            } else if (unit.level < 21) {
                return 12000 + (unit.level - 11) * 1350;
            } else if (unit.level < 31) {
                return 30000 + (unit.level - 21) * 4500;
            }
            return 80000 + (unit.level - 31) * 10000;
        }
    }

    ///<summary>Returns unit for hero type without check hero type unit</summary>
    public static BaseUnitCharacter GetUnitForType(Common.Types.HeroType t)
    {
		// Checks the main hero first, then party members in slot order, and returns the first
		// match, so a later buddy of the same type is never returned.
		if (Unit.GetHeroType() == t)
			return Unit;
		
        foreach (var item in party)
		{
			if (item.unit.GetHeroType() == t)
				return item.unit;
		}
		
        return null;
    }

    #endregion

    #region Party management

    ///<summary>Adds a party member at the given slot.</summary>
    public static void AddPartyMember(BaseUnit unit, HeroView view, int index) {
        // The slot index sets both the home offset and the UI icon slot. The icon slot is index +
        // 1 because SetHero takes slot 0 for the main hero. Insert needs the index to be no
        // greater than the current party count.
        Buddy buddy = unit.gameObject.AddComponent<Buddy>();
        buddy.ProcessHeroView(view, true);
        buddy.HomePositionOffset = offsets[index];
        buddy.StatsManager = UIManager.Instance.AddHeroIcon(buddy, index + 1);
        party.Insert(index, buddy);
    }

    ///<summary>Party members that belong to other accounts.</summary>
    public static List<Buddy> HiredBuddies() {
        List<Buddy> hired = new List<Buddy>();
        foreach (Buddy buddy in party) {
            // Compares each buddy's owning account with the logged-in user's id; a buddy from the
            // player's own account is left out.
            if (buddy.heroView.AccountId != AccountState.UserInfo.Id)
                hired.Add(buddy);
        }
        return hired;
    }

    ///<summary>Makes the unit the main hero.</summary>
    public static void SetHero(BaseUnitCharacter unit, HeroView view) {
        // Adding the Hero component runs its Awake straight away, which sets instance, so the
        // static Unit used a few lines below already points at this unit.
        Hero hero = unit.gameObject.AddComponent<Hero>();
        hero.ProcessHeroView(view, true);
        // The unit's prefab must have a child named OnlyLight; OnDestroy switches that child off
        // again.
        GameObject onlyLight = unit.transform.FindChild("OnlyLight").gameObject;
        onlyLight.SetActive(true);
        onlyLight.GetComponent<MainHeroLight>().lightTarget = unit.Weapon.transform.parent;
        FlurryAnalytics.Instance().SetUserId(view.AccountId.ToString());
        hero.StatsManager = UIManager.Instance.AddHeroIcon(hero, 0);
        // Routes the unit's buff changes to the main UI so the buff icons follow the hero only,
        // not the buddies.
        unit.OnAddBuff = OnAddBuff;
        unit.OnRemoveBuff = OnRemoveBuff;
        UIManager.TheMainUI.SetSpecials(Unit.specials);
        Logger.WriteInfo(LevelType.ACTION, LogOperation.NONE, "Hero base stats: {0}; BaseStats stats: {1}", unit.BaseStats.ToString(), unit.BaseStats.ToString());
    }

    private static void OnRemoveBuff(Buff obj) {
        UIManager.TheMainUI.RemoveBuff(obj);
    }

    private static void OnAddBuff(Buff obj) {
        UIManager.TheMainUI.AddBuff(obj);
    }

    ///<summary>Moves living party members to their home positions.</summary>
    public static void ForceHomePosition() {
        // Dead buddies are left where they fell; only living ones are snapped to their home
        // positions.
        foreach (Buddy buddy in party) {
            if (!buddy.unit.IsDead)
                buddy.transform.position = buddy.HomePosition;
        }
    }

    /// <summary>
    /// Matches on the buddy's hero view id, not on the account id used by HiredBuddies.
    /// </summary>
    public static bool BuddyInParty(long id) {
        foreach (Buddy buddy in party) {
            if (buddy.heroView.Id == id)
                return true;
        }
        return false;
    }

    ///<summary>The main hero followed by the party members.</summary>
    public static IEnumerable<BaseCharacter> Characters {
        // Lazily yields the main hero first (skipped when none exists), then the buddies in slot
        // order.
        get {
            if (instance != null)
                yield return instance;
            foreach (Buddy buddy in party)
                yield return buddy;
        }
    }

    #endregion
 
    ///<summary>Next forced position.</summary>
    public static Vector3 FuturePosition {
        // While evading or walking to a click, returns the target stored by Evasion or refreshed
        // each tick of the Click state; otherwise it returns the current position.
        get { 
            if (Unit.InState(FiniteStateMachineList.StateId.Evasion) || Unit.InState(FiniteStateMachineList.StateId.Click)) {
                return instance._futurePosition;
            } else {
                return Position;
            }
        }
    }

    private Vector3 _futurePosition;

    #region AttackEffect

    GameObject _singleTap;
    GameObject _doubleTap;
    GameObject _reviveAttack;
    #endregion

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; every static member reads the hero through this
    /// field.
    /// </summary>
    public static Hero instance;

    #region NavMesh
    /// <summary>
    /// Reused by ProcessClick to test whether a loot approach point is reachable, instead of
    /// allocating a path per click.
    /// </summary>
    private NavMeshPath _navMeshPath = new NavMeshPath();
    #endregion

    #region Related buff
    /// <summary>
    /// Set when the meter fills and cleared only by FinishOverkill; while it is set, new points and
    /// decay are both ignored.
    /// </summary>
    bool overkillingPaused;
    float overkillProgress;
    /// <summary>
    /// Time of the last points added; decay starts once three seconds pass without a new hit.
    /// </summary>
    float overkillLastHit;
    bool hasSuperPower;
    #endregion
    
    ///<summary>Checks whether the unit is the main hero.</summary>
    public static bool Is(BaseUnit unit) { return instance != null && Unit == unit; }

    #region Lifecycle

	///<summary>Init main hero settings, events and StateMachine.</summary>
    protected override void Awake() {
        base.Awake();
        if (instance != null) Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Two main heroes on scene.");
        instance = this;
        // Paired with the RemoveObserver and event unsubscription in OnDestroy, so a destroyed
        // hero no longer receives callbacks.
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
        unit.animationRunner.onAnimationEvent += OnAnimationEvent;

        //==================================================
        //   Defining states
        
        FiniteStateMachineList.State idle   = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
		// Idle, Attack and Forced already exist in the inherited machine and are reused as
		// targets; the remaining states are built here.
		FiniteStateMachineList.State attack = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Attack);
		FiniteStateMachineList.State forced = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Forced);
        // Loot runs toward the approach point stored in DestructableObjPosition and stops the unit
        // when it leaves.
        FiniteStateMachineList.State loot   = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.Loot).AddEntryActions(new FiniteStateMachineList.StateAction[]{
            unit.PlayRunAnimationAction(),
            unit.MoveToAction(FiniteStateMachineList.StateDataID.DestructableObjPosition)
        }).AddExitActions(new FiniteStateMachineList.StateAction[]{
            unit.StopUnitAction()
        });

        // Plays the first attack animation while facing the chosen object. The object is actually
        // crashed when that animation raises ApplyDamage in OnAnimationEvent.
        FiniteStateMachineList.State take   = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.Take, FiniteStateMachineList.EventID.OnAttackFinished).AddEntryActions(new FiniteStateMachineList.StateAction[]{
            new FiniteStateMachineList.DelegateAction(delegate {
				unit.PlayAnimation(unit.animationRunner.attackAnimationName + "1");
				unit.LookAtObject(FiniteStateMachineList.StateDataID.DestructableObj);
			})});

        // Once the unit arrives at the approach point, loot hands over to take.
        FiniteStateMachineList.Transition lootToTake    = FiniteStateMachineList.Transition.ToState(take, FiniteStateMachineList.TransitionID.lootToTake)
            .WithCondition(unit.Arrived());
        FiniteStateMachineList.Transition toLoot        = FiniteStateMachineList.TransitionEvent.ToState(loot, FiniteStateMachineList.TransitionID.toLoot)
            .OnEvents(FiniteStateMachineList.EventID.ToLoot);
        FiniteStateMachineList.Transition toTake        = FiniteStateMachineList.TransitionEvent.ToState(take, FiniteStateMachineList.TransitionID.toTake)
            .OnEvents(FiniteStateMachineList.EventID.ToTake);
        
        loot.AddTransitionsAfter(lootToTake);

        //==================================================

        FiniteStateMachineList.State click  = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.Click).AddEntryActions(new FiniteStateMachineList.StateAction[]{
            unit.PlayRunAnimationAction(),
            unit.MoveToAction(FiniteStateMachineList.StateDataID.ClickPosition)
        }).AddCurrentActions(new FiniteStateMachineList.StateAction[]{
            unit.MoveToAction(FiniteStateMachineList.StateDataID.ClickPosition),
            new FiniteStateMachineList.DelegateAction(delegate {
                // Refreshed every tick so that FuturePosition follows the navmesh destination,
                // which can differ from the raw click point.
                _futurePosition = unit.navMeshAgent.destination;
            })
        }).AddExitActions(new FiniteStateMachineList.StateAction[]{
            unit.StopUnitAction()
        });

        FiniteStateMachineList.Transition clickToAttack = FiniteStateMachineList.Transition.ToState(attack, FiniteStateMachineList.TransitionID.clickToAttack)
            .WithCondition(unit.InAttackRangeCondition(FiniteStateMachineList.StateDataID.ClickPosition));
        FiniteStateMachineList.Transition clickToIdle = FiniteStateMachineList.Transition.ToState(idle, FiniteStateMachineList.TransitionID.clickToIdle)
            .WithCondition(unit.Arrived());
        // Captured by the delegate below, so it keeps the time of the last accepted click
        // transition across calls.
        float lastTransitionTime = Time.time;
        FiniteStateMachineList.Transition toClick       = FiniteStateMachineList.TransitionEvent.ToState(click, FiniteStateMachineList.TransitionID.toClick)
            .OnEvents(FiniteStateMachineList.EventID.OnClick).
			And(new FiniteStateMachineList.DelegateCondition(delegate{ 
				// Outside Attack, every click passes. During Attack, a click passes only if more
				// than 1 s has passed since the last accepted one, and it advances the combo: with
				// 3 attacks, 3 % 3 + 1 gives 1 and 1 % 3 + 1 gives 2. Quicker taps are refused so
				// they do not cut attacks short.
				if(!InState(FiniteStateMachineList.StateId.Attack) || Time.time - lastTransitionTime > 1.0f) {
					if(InState(FiniteStateMachineList.StateId.Attack))
						unit.attack = unit.attack % unit.attacksCount + 1;
					lastTransitionTime = Time.time;
					return true;
				}
				return false;
			}));
        
        click.AddTransitionsAfter(clickToAttack, clickToIdle);
        //==================================================
        FiniteStateMachineList.Transition npcToForced   = FiniteStateMachineList.Transition.ToState(forced, FiniteStateMachineList.TransitionID.npcToForced)
            .WithCondition(unit.Arrived())
            .WithActions(new FiniteStateMachineList.StateAction[]{
                new FiniteStateMachineList.DelegateAction(ShowScreen)
            });

        FiniteStateMachineList.State npc    = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.Npc).AddEntryActions(new FiniteStateMachineList.StateAction[]{
            unit.PlayRunAnimationAction(),
            unit.MoveToAction(FiniteStateMachineList.StateDataID.NpcPosition)
        }).AddExitActions(new FiniteStateMachineList.StateAction[]{
			unit.StopUnitAction()
        }).AddTransitionsAfter(npcToForced);

        FiniteStateMachineList.Transition toNPC         = FiniteStateMachineList.TransitionEvent.ToState(npc, FiniteStateMachineList.TransitionID.toNPC)
            .OnEvents(FiniteStateMachineList.EventID.ToNPC);
        //==================================================

        FiniteStateMachineList.State levelUp    = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.LevelUp).AddEntryActions(new FiniteStateMachineList.StateAction[]{
            unit.StopUnitAction(),
            new FiniteStateMachineList.DelegateAction(delegate{
                unit.transform.LookAt(Camera.main.transform.position);
                EffectsManager.instance.PlaySFX("LevelUpSFX");
                // The level is formatted with two digits, so level 7 becomes "07".
                GameAnalytics.SettingsGA.SetCustomArea(unit.level.ToString("00"));
                if(unit.animationRunner.HasAnimation("levelUp")) 
                    unit.PlayAnimation("levelUp");
                else
                    stateMachine.PushEvent(FiniteStateMachineList.EventID.OnLevelUpFinished);
            })
        });
        FiniteStateMachineList.Transition toLevelUp     = FiniteStateMachineList.TransitionEvent.ToState(levelUp, FiniteStateMachineList.TransitionID.toLevelUp)
            .OnEvents(FiniteStateMachineList.EventID.OnLevelUpStart);
        FiniteStateMachineList.Transition toIdleAfterLevelUp    = FiniteStateMachineList.TransitionEvent.ToState(idle, FiniteStateMachineList.TransitionID.toIdleAfterLevelUp)
            .OnEvents(FiniteStateMachineList.EventID.OnLevelUpFinished);
        //==================================================
        idle.RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun);
        stateMachine.AddStates(click, loot, take, npc, levelUp)
        .AddEventTransitions(toClick, toLoot, toTake, toNPC, toLevelUp, toIdleAfterLevelUp);

        // Loaded once here; StartSingleTap, StartDoubleTap and ReviveWithAttack instantiate copies
        // of these prefabs.
        _singleTap = Resources.Load("TargetPointer") as GameObject;
        _doubleTap = Resources.Load("TargetGroup") as GameObject;
        _reviveAttack = Resources.Load("ReviveEffect") as GameObject;
    }

	void Start()
	{
        AudioSource hurtSource = GetComponentInChildren<AudioSource>();
        if (hurtSource != null)
        {
            // A panLevel of 0 plays the first child AudioSource without 3D positioning.
            hurtSource.panLevel = 0;
        }

        // Outside single player the HUD arrows are hidden; in single player, Update keeps creating
        // and updating them instead.
        if(HUDRoot.instance != null && !AccountState.isSinglePlayer)
            HUDRoot.instance.HideAllArrows();
	}

    protected override void OnDestroy() {
        base.OnDestroy();
        // Undoes the light that SetHero switched on for the main hero.
        unit.transform.FindChild("OnlyLight").gameObject.SetActive(false);
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnEnemyDeath, OnEnemyDeath);
        unit.animationRunner.onAnimationEvent -= OnAnimationEvent;
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toClick);
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toLoot);
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toTake);
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toNPC);
        // Clearing the instance makes Position return zero and Unit return null until another hero
        // wakes.
        instance = null;
    }

    #endregion

	///<summary>Shows blood when the hero kills an enemy.</summary>
    private void OnEnemyDeath(NotificationCenter.Notification notification) {
        // Blood is shown only when the dead enemy's Killer slot holds this hero's own unit; kills
        // by buddies are ignored.
        BaseUnit enemy = (BaseUnit)notification.sender;
        if (enemy != null && enemy.stateMachine[FiniteStateMachineList.StateDataID.Killer] != null && 
            (BaseUnit)enemy.stateMachine[FiniteStateMachineList.StateDataID.Killer] == unit
        ) {
            DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.ShowBlood);
        }
    }

    private void ShowOverkillTutorial() {
        // The fury tutorial is shown once and then marked as passed.
        if(!TutorialScroll.IsTutorialPassed(ScrollTutorials.Fury)) {
            UIManager.ShowTutorial("Tutorial:Fury.Title", "Tutorial:Fury.Text", "tutorial_fury", null);
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.Fury);
        }
    }

    private IEnumerator OverkillEffects()
    {
        // Waits until the end of the frame, then shows the tutorial and slows time to half speed.
        // The super power is granted only after the one-second wait, when normal speed is
        // restored.
        yield return new WaitForEndOfFrame();
        ShowOverkillTutorial();
        float slowMoTime = 1.0f;
        TimeScaleManager.SetScale(.5f);
        UIManager.Instance.ShowNotification(Language.Get("General.Fury"), slowMoTime);
        yield return new WaitForSeconds(slowMoTime);
        
        hasSuperPower = true;
        TimeScaleManager.SetScale(1f);
    }

    private void OnAnimationEvent(string eventName) {
        // During Take, the first ApplyDamage crashes the selected object and clears the slot, so a
        // repeated event cannot crash it again.
        if(InState(FiniteStateMachineList.StateId.Take) && eventName == "ApplyDamage" && stateMachine[FiniteStateMachineList.StateDataID.DestructableObj] != null)
        {
            DestructableObject destructableObject = ((GameObject)stateMachine[FiniteStateMachineList.StateDataID.DestructableObj]).GetComponent<DestructableObject>();
            destructableObject.CrashObject();
            stateMachine[FiniteStateMachineList.StateDataID.DestructableObj] = null;
        }
		
        if (eventName == "ApplyDamage" || eventName == "ShootArrow") {
            // Shakes the camera on the third blow of the combo, except during specials.
            if(unit.attack == 3 && !InState(FiniteStateMachineList.StateId.Special))
                Camera.main.GetComponent<CameraFollowTargets>().ShakeCamera(0.4f, 0.2f);
        }

        if(eventName.Equals("LevelUpFinished"))
            stateMachine.PushEvent(FiniteStateMachineList.EventID.OnLevelUpFinished);
    }

    private void HideIcon()
    {
        // Returns early if no hero is selected or the selected object has no ProfileIcon; in the
        // second case the selection slot is left set.
        if(((GameObject)stateMachine[FiniteStateMachineList.StateDataID.SelectedHero]) == null)
        {
            return;
        }
        ProfileIcon icon = ((GameObject)stateMachine[FiniteStateMachineList.StateDataID.SelectedHero]).GetComponent<ProfileIcon>();
        if (icon == null)
        {
            return;
        }
        icon.HideProfileIcon();
        stateMachine[FiniteStateMachineList.StateDataID.SelectedHero] = null;
    }

    #region Process actions

    /// <summary>
    /// Click position and time are stored before any branch, so even clicks that are ignored later
    /// update them, and StartSingleTap draws its marker from this slot.
    /// </summary>
    private void ProcessClick(TouchInfo touchInfo) {
        Vector3 pos = touchInfo.position;
        // A click during evasion also ends every buddy's evasion.
        if (InState(FiniteStateMachineList.StateId.Evasion)) // If we're evading, this just click forward
            foreach (Buddy buddy in party) buddy.EvasionStop();

        stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = pos;
        stateMachine[FiniteStateMachineList.StateDataID.ClickTime] = Time.time;

        if(InState(FiniteStateMachineList.StateId.Special) && disableClickInSpecial)
        {
            // When a forced position event is pending, the click slot is pointed back at the last
            // forced position, so the ignored click does not change the target.
            if (stateMachine.HasEvent(FiniteStateMachineList.EventID.OnForcePosition) && stateMachine[FiniteStateMachineList.StateDataID.LastForcedPosition] != null)
                stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = stateMachine[FiniteStateMachineList.StateDataID.LastForcedPosition];
            
            return;       
        }
        // Too far from the object: the hero walks to a point 80% of attack range short of it.
        // Example: hero at the origin, object at (10,0,0), attackRange 5 gives 4; distance 10 > 4,
        // so retreatPos is dir*6/10, which is (6,0,0). If no complete path exists, nothing
        // happens.
        if (touchInfo.type == ClickType.DestructableObject && !InState(FiniteStateMachineList.StateId.Loot) && !InState(FiniteStateMachineList.StateId.Take)) {
            stateMachine[FiniteStateMachineList.StateDataID.DestructableObj] = touchInfo.gameObject;
            Vector3 dir = pos - Transform.position;
            float distance = dir.magnitude;
            float attackRange = (float)unit.attackRange * 0.8f;
            if(distance > attackRange) {
                Vector3 retreatPos = dir * (distance - attackRange) / distance + Transform.position;
                if(unit.navMeshAgent.CalculatePath(retreatPos, _navMeshPath) && _navMeshPath.status == NavMeshPathStatus.PathComplete)
                    stateMachine.PushEvent(FiniteStateMachineList.EventID.ToLoot, FiniteStateMachineList.StateDataID.DestructableObjPosition, retreatPos);
            }
            else
                stateMachine.PushEvent(FiniteStateMachineList.EventID.ToTake);            
        } else if(touchInfo.type == ClickType.NPC && !InState(FiniteStateMachineList.StateId.Npc) && !InState(FiniteStateMachineList.StateId.Special)) {          
            stateMachine[FiniteStateMachineList.StateDataID.Npc] = touchInfo.gameObject;
            // Anything on the NPC layer must carry an NPC component.
            NPC npc = touchInfo.gameObject.GetComponent<NPC>();
            
            if(npc.useNPCScreen)
                stateMachine[FiniteStateMachineList.StateDataID.ScreenName] = NPC.ScreenNames.NPCScreen;
            else
                stateMachine[FiniteStateMachineList.StateDataID.ScreenName] = npc.screenName;
            npc.SetTarget();
            float distance = Vector3.Distance(pos, Transform.position);
            // The Lerp stops one unit short of the NPC. Example: at distance 5, t = 0.2 gives a
            // point 1 unit from the NPC toward the hero. Within 1 unit, the screen opens without
            // walking.
            if(distance > 1) {
                stateMachine[FiniteStateMachineList.StateDataID.NpcPosition] =
                    Vector3.Lerp(pos, Transform.position, 1.0f / distance);
                stateMachine.PushEvent(FiniteStateMachineList.EventID.ToNPC);
            } else ShowScreen();
        } else if (touchInfo.type == ClickType.Hero) {
            // Only in home or castle: clicking a hero shows its icon and selects it, clicking a
            // different hero moves the selection, and clicking the same hero again hides the icon.
            if (AccountState.isHomeOrCastle) {
                touchInfo.gameObject.GetComponent<ProfileIcon>().ShowProfileIcon();
                if (((GameObject)stateMachine[FiniteStateMachineList.StateDataID.SelectedHero]) != touchInfo.gameObject)
                {
                    if (stateMachine[FiniteStateMachineList.StateDataID.SelectedHero] != null)
                    {
                        HideIcon();
                    }
                    stateMachine[FiniteStateMachineList.StateDataID.SelectedHero] = touchInfo.gameObject;
                }
                else
                {
                    HideIcon();
                }
            }
        } else if (touchInfo.type == ClickType.ProfileIcon) {
            // Opens the selected unit's profile and freezes the hero in place, then clears the
            // selection.
            if(stateMachine[FiniteStateMachineList.StateDataID.SelectedHero] != null) {
                BaseUnit unit = ((GameObject)stateMachine[FiniteStateMachineList.StateDataID.SelectedHero]).GetComponent<BaseUnit>();
                if (unit != null) {
                    UIManager.Instance.ShowProfile(unit);
                    this.unit.ForceCurrentPosition();
                }
                HideIcon();
            }
        } else if(!InState(FiniteStateMachineList.StateId.Click) && 
            (touchInfo.type == ClickType.NewClick ||
            (InState(FiniteStateMachineList.StateId.Idle) && stateMachine[FiniteStateMachineList.StateDataID.SelectedHero] == null))
        ) {
            // Movement starts only if the corrected destination is more than 0.5 units away.
            // Clearing before pushing leaves a single pending OnClick. This branch also runs when
            // the finger is held while idle with nothing selected, which restarts walking.
            Vector3 corrected = unit.CorrectDestination(pos);
            float distance = Vector3.Distance(Transform.position, corrected);
            if(distance > 0.5f){
                stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnClick);
                stateMachine.PushEvent(FiniteStateMachineList.EventID.OnClick);
            }
        }
    }

    /// <summary>
    /// If Evasion refuses the dodge, the double click is handled as a normal click.
    /// </summary>
    private void ProcessDoubleClick(TouchInfo touchInfo) {
        Vector3 pos = touchInfo.position;
		if(!Evasion(pos)) {
            ProcessClick(touchInfo); 
            return; 
		}
        stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnClick);
		// Cancels the marker that the first click scheduled 0.18 s after its release, if it has
		// not appeared yet.
		CancelInvoke("StartSingleTap");
        StartDoubleTap(pos);
        foreach(Buddy buddy in party)
            buddy.Evasion(pos);
    }

    #endregion

    #region HUD
    /// <summary>
    /// Updates the HUD arrow.
    /// </summary>
    private void UpdateArrow() {
        if(HUDRoot.instance != null)
            HUDRoot.instance.UpdateArrow();
    }
    #endregion

    protected override void Update() {
        base.Update();
        // Touch input is ignored while the hero is dead or in Forced, Hold or LevelUp.
        if(!InState(FiniteStateMachineList.StateId.Forced) && !unit.IsDead && !InState(FiniteStateMachineList.StateId.Hold) && !InState(FiniteStateMachineList.StateId.LevelUp))
            HandleTouch();

        if(AccountState.isSinglePlayer) {
            if(HUDRoot.instance == null) UIManager.AddHUDRoot();
            UpdateArrow();
        }

        // After three seconds without new points, the meter loses 10% of the floor per second.
        if(Time.time - overkillLastHit > 3)
            DecayOverkill(Time.deltaTime);
}

    #region Public

    /// <param name="position">Dodge position</param>
    public override bool Evasion(Vector3 position) {
        // The future position is stored before the base call, so it is updated even when the base
        // refuses the evasion.
        _futurePosition = position;
        return base.Evasion(position);
    }

    protected override void GotHit()
    {
        base.GotHit();
        // Lets other components react to damage taken by the main hero only.
        DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnMainHeroDamage);
    }

    ///<summary>Shows the NPC screen or a specific screen.</summary>
    private void ShowScreen() {
        unit.LookAtObject(FiniteStateMachineList.StateDataID.Npc);
        // ProcessClick stores an NPC.ScreenNames value in this slot; it is read back through int.
        NPC.ScreenNames name = (NPC.ScreenNames)(int)stateMachine[FiniteStateMachineList.StateDataID.ScreenName];
        NPC npcScript = ((GameObject)stateMachine[FiniteStateMachineList.StateDataID.Npc]).GetComponent<NPC>();
        // When the weapon-upgrade craft tutorial can start, it replaces the normal screen and
        // starts only after the forced slots are cleared.
        bool startCraftTutorial = npcScript.npcType == NpcType.WeaponUpgrade && CraftTutorialScript.CanStart;
        if(!startCraftTutorial) {
            if(npcScript.haveSpecialAction) {
                npcScript.NpcAction();
            }
            else if(name == NPC.ScreenNames.NPCScreen) {
                ScreenController.LoadScreen(name, npcScript);
            }
            else if(npcScript.npcType == NpcType.Message) {
                npcScript.GetComponent<ShowTutorialMessage>().Show();
            }
            else {
                ScreenController.LoadScreen(name);
            }
        }
        // Clears the forced position and rotation so the hero is free to move once the screen
        // closes.
        stateMachine[FiniteStateMachineList.StateDataID.ForcedPosition] = null;
        stateMachine[FiniteStateMachineList.StateDataID.ForcedRotation] = null;
        if(startCraftTutorial) {
            CraftTutorialScript.Instance.StartTutorial();
        }
    }

    public override void Resurect() {
        // Revives every buddy with the hero, then posts health and mana restore notifications that
        // carry the resurect flag.
        base.Resurect();
        foreach (Buddy item in party) item.Resurect();
        Hashtable data = new Hashtable();
        data["resurect"] = true;
        DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, DelegateNotificationCenter.NotificationID.OnRestoreHealth, data));
        DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, DelegateNotificationCenter.NotificationID.OnRestoreMana, data));
    }

    public void ReviveWithAttack() {
        // Timings: the effect is destroyed after 1.8 s, the area attack fires at 0.3 s and
        // resurrection at 0.5 s. Invoke looks methods up by name, so ReviveAttack and Resurect
        // must keep those names.
        GameObject go = Instantiate(_reviveAttack, Transform.position, Quaternion.identity) as GameObject;
        Destroy(go, 1.8f);
        Invoke("ReviveAttack", 0.3f);
        Invoke("Resurect", 0.5f);
    }

    private void ReviveAttack() {
		unit.RangeAttack(5, 1f);
        
    }
    
    ///<summary>Pauses hero and party members.</summary>
    public static void ForceCurrentPositionForParty() {
        // Does nothing while the hero is already in Forced, so an existing forced position is not
        // overwritten.
        if (instance != null && Unit != null && !InState(FiniteStateMachineList.StateId.Forced)) {
            Unit.ForceCurrentPosition();
            foreach (Buddy item in party)
                item.unit.ForceCurrentPosition();
        }
    }

    ///<summary>Resumes hero and party members after a pause.</summary>
    public static void StopForcePositionForParty() {
        // Unlike the pause above, this runs in any state.
        if (instance != null && Unit != null) {
            Unit.ForcePositionStop();
            foreach (Buddy item in party)
                item.unit.ForcePositionStop();
        }
    }
    #endregion

    #region GO Prefabs
    private void StartDoubleTap(Vector3 pos) {
        GameObject obj = (GameObject)Instantiate(_doubleTap, pos, Quaternion.identity);
        obj.transform.parent = DynamicObjectController.DynamicObject;
        Animation anim = obj.GetComponentInChildren<Animation>();
        anim.Play();
        if(obj.renderer != null && obj.renderer.material.HasProperty(iTween.NamedValueColor._TintColor.ToString())) {
            iTween.FadeTo(obj, iTween.Hash(
                "NamedColorValue", iTween.NamedValueColor._TintColor,
                "time", anim.clip.length - 0.15f,
                "alpha", 0f
            ));
        }
        // For a 1.0 s clip, the fade lasts 0.85 s and the object is destroyed at 1.05 s, so the
        // fade finishes before removal.
        Destroy(obj, anim.clip.length + 0.05f);
    }

    private void StartSingleTap()
    {
        // Reads the click slot when the delayed call runs, so a newer click in the meantime moves
        // the marker to that position.
        if(stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] == null) return;
        Vector3 pos = (Vector3)stateMachine[FiniteStateMachineList.StateDataID.ClickPosition];

        GameObject obj = (GameObject)Instantiate(_singleTap, pos, Quaternion.identity);
        obj.transform.parent = DynamicObjectController.DynamicObject;
        Animation anim = obj.GetComponentInChildren<Animation>();
        anim.Play();
        if(obj.renderer != null && obj.renderer.material.HasProperty("_TintColor")) {
            iTween.FadeTo(obj, iTween.Hash(
                "NamedColorValue", "_TintColor",
                "time", anim.clip.length - 0.15f,
                "alpha", 0f
            ));
        }
        Destroy(obj, anim.clip.length + 0.05f);
    }
    #endregion

    #region HandleTouch

    private class TouchInfo {
        public ClickType type;
        public GameObject gameObject;
        public Vector3 position;
    }

    ///<summary>Kind of touch.</summary>
    private enum ClickType {
        /// <summary>
        /// Holding the finger sends UpdateClick every frame; ProcessClick moves the hero for it
        /// only while idle with nothing selected.
        /// </summary>
        UpdateClick = 0, // This case when we just holding finger on ground
        NewClick = 1, // This our single click
        DestructableObject = 2, 
        NPC = 3,
        Hero = 4,
        ProfileIcon = 5
    }

    private void HandleTouch() {
        //new way to check hover for NGUI
        if(UICamera.hoveredObject != null || Time.timeScale == 0 || UIManager.IsUIViewsActive)
            return;
        
        Vector2 screenPoint = new Vector2();
        bool hasTouch = false; bool doubleClicked = false;
        TouchInfo touchInfo = new TouchInfo();

        if (enableHoldUpdate) {
            // GetMouseButtonDown when we click
            touchInfo.type = Input.GetMouseButtonDown(0) ? ClickType.NewClick : ClickType.UpdateClick;
            if (Input.GetMouseButton(0)) {
                // GetMouseButton when we click and hold and move
                hasTouch = true;
                screenPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);                
            }
            if (Input.GetMouseButtonUp(0)) {
                // GetMouseButton when we release
                hasTouch = true;
                screenPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // In hold mode a double click is detected on release; in press-only mode it is
                // detected on press.
                doubleClicked = enableDoubleTap && DoubleClickRecognission.RegisterClick(screenPoint);
            }
        } else {
            // GetMouseButtonDown when we click
            touchInfo.type = Input.GetMouseButtonDown(0) ? ClickType.NewClick : ClickType.UpdateClick;
            if (Input.GetMouseButtonDown(0)) {
                hasTouch = true;
                screenPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                doubleClicked = enableDoubleTap && DoubleClickRecognission.RegisterClick(screenPoint);
            }
        }

        // Without a press, hold or release this frame, nothing else runs.
        if (!hasTouch) return; // Didn't touch

        // Raycast - so we touch distance point on the floor
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y));
        RaycastHit hit;
        // Layers 13, 17, 10 and 20 are turned into object click types below; a hit on layer 8
        // keeps the current type and only supplies the hit point.
        int layerMask = (1 << 8) | (1 << 10) | (1 << 13) | (1 << 17) | (1 << 20);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
            touchInfo.position = hit.point;
            // Only a new click on an object changes the type. The position snaps to the object's
            // origin and any double click in progress is dropped.
            if (touchInfo.type == ClickType.NewClick && hit.collider.gameObject.layer != 8) {
                touchInfo.gameObject = hit.collider.gameObject;
                touchInfo.position = touchInfo.gameObject.transform.position;
                doubleClicked = false;
                DoubleClickRecognission.Reset();

                if (hit.collider.gameObject.layer == 13) {
                    touchInfo.type = ClickType.DestructableObject;
                } else if (hit.collider.gameObject.layer == 17) {       // 17 - npc
                    touchInfo.type = ClickType.NPC;
                } else if (hit.collider.gameObject.layer == 10) {       // 10 - Hero
                    touchInfo.type = ClickType.Hero;
                } else if (hit.collider.gameObject.layer == 20) {       // 20 - ProfileIcon
                    touchInfo.type = ClickType.ProfileIcon;
                }
            } else if(touchInfo.type == ClickType.NewClick && stateMachine[FiniteStateMachineList.StateDataID.SelectedHero] != null) {
                HideIcon();
            }
        }

        // GET MOUSE UP BUT WE'RE IN CLICK STATE...
        bool singleMouseButtonUp = (Input.GetMouseButtonUp(0) && InState(FiniteStateMachineList.StateId.Click)) || (Input.GetMouseButtonDown(0) && !enableHoldUpdate);
        if(singleMouseButtonUp && !doubleClicked) Invoke("StartSingleTap", 0.18f);

        // A double click during Special is handled as a single click.
        if(doubleClicked && !InState(FiniteStateMachineList.StateId.Special))
            ProcessDoubleClick(touchInfo);
        else
            ProcessClick(touchInfo);
    }
    #endregion

    #region Helpers
	public static void AllowLayer(string layerName, bool allow){
        // Masking the layer with 31 keeps the shift within an int's 32 bits. Buddies are updated
        // only in the tutorial game manager; otherwise only the hero's walkable mask changes.
        int layer = NavMesh.GetNavMeshLayerFromName(layerName);
        
        if (allow)
        {
            ((NavMeshAgent)Unit.GetComponent("NavMeshAgent")).walkableMask |= 1 << (layer & 31);
            if (InfoGameManager.current is TutorialGameManager)
            {
                foreach (var buddy in party)
                {
                    ((NavMeshAgent)buddy.GetComponent("NavMeshAgent")).walkableMask |= 1 << (layer & 31);
                }
            }
        }
        else
        {
            ((NavMeshAgent)Unit.GetComponent("NavMeshAgent")).walkableMask &= ~(1 << (layer & 31));
            if (InfoGameManager.current is TutorialGameManager)
            {
                foreach (var buddy in party)
                {
                    ((NavMeshAgent)buddy.GetComponent("NavMeshAgent")).walkableMask &= ~(1 << (layer & 31));
                }
            }
        }
		
	}

    public void AddOverkillPoints(float points) {
        // Ignored in raids and while the meter is paused. Example at level 5 (floor 3000):
        // reaching 3000 pauses the meter, starts the slow-motion coroutine by name, and adds a
        // FurryBuff; the meter then stays full until FinishOverkill resets it.
        if (AccountState.isRaid || overkillingPaused) return;

        overkillLastHit = Time.time;
        overkillProgress += points;
        if (overkillProgress >= OverKillFloor) {
            overkillingPaused = true;
            StartCoroutine("OverkillEffects");
            Buff.AddBuff(unit, new FurryBuff(unit, 10.0f, 0.5f));
        }
    }

    public void FinishOverkill() {
        overkillProgress = 0;
        overkillingPaused = false;
    }

    private void DecayOverkill(float time) {
        if(overkillingPaused) return;
        // Each second removes 10% of the floor, clamped at zero. At level 5 that is 300 per
        // second, so a full meter empties in 10 seconds after the 3-second grace.
        overkillProgress = Mathf.Max(overkillProgress - 0.1f*OverKillFloor*time, 0);
    }

    ///<summary>Makes the hero stop at a certain location.</summary>
    public static void StopMovement() {
        // Does nothing during Forced or Hold, so scripted positioning is never interrupted by an
        // idle event.
        if (Unit != null && !InState(FiniteStateMachineList.StateId.Forced) && !InState(FiniteStateMachineList.StateId.Hold))
            Unit.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnIdle);
    }

    /// <summary>
    /// Checks the main hero's unit and returns false when no hero exists; the instance methods
    /// above also check state through this static helper.
    /// </summary>
    public static bool InState(FiniteStateMachineList.StateId name) { return Unit != null && Unit.InState(name); }

    #endregion
}
