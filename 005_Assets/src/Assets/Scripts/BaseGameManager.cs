/*
 * Runs one mission scene from load to exit. Awake resets shared level state and registers the
 * instance as current. Start checks the internet, joins a room, and FinishSyncServer calls Init,
 * which builds the heroes and hooks up notifications and the enemy spawner. During play, loot
 * calls and enemy-death notifications add to LevelProgress and LevelStatistics. When all enemies
 * die, EndMission places a teleport and credits experience for now. SubmitResults sends the finish
 * request, whose success or failure handler settles gold, items and experience, and FinishLevel or
 * LeaveLevel then chooses the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Types;
using Common.Operations.RequestAndResponse;
using UnityEngine;
using Common;
using CommonTypes = Common.Types;
using Types = Common.Types;
using Common.Helpers;
using Common.Utils;
using System;
using Common.Operations;
using static CustomNetwork;
using ChartboostSDK;
using Obravel.Logger;

public class BaseGameManager : InfoGameManager
{
    /// <summary>
    /// Static flag that Awake resets to false each time a manager scene starts.
    /// </summary>
    public static bool stopReconnect = false;

    /// <summary>
    /// Kept in PlayerPrefs so it survives a restart. 0 means no pending video reward.
    /// InvokeRequestVideoRewive sets 2. A failed video at state 2 drops it to 1. Init asks again
    /// after a delay whenever it is nonzero in home or castle.
    /// </summary>
    private static int StateRequestNewChest
    {
        get
        {
            if (PlayerPrefs.HasKey("StateRequestNewChest"))
                return PlayerPrefs.GetInt("StateRequestNewChest", 0);
            else
                return 0;
        }
        set { PlayerPrefs.SetInt("StateRequestNewChest", value); }
    }

    [SerializeField]
    protected DungeonLevelGenerator _levelGenerator;

    /// <summary>
    /// When true and solo mode is off, CreateHeroes and OnChangeLeader also spawn the party
    /// members.
    /// </summary>
    public bool withPartyMembers = true;
    /// <summary>
    /// Copied into PhotonNetwork.offlineMode in Awake. It also makes Awake build four local heroes,
    /// and in that case isSceneLoaded stays false.
    /// </summary>
    public bool offlineMode = false;
    public CommonTypes.HeroType offlineHeroType;
    public EnemySpawner enemySpawner;
    /// <summary>
    /// Supplies the level number, string id and title used by Init, the bag caps, the statistics
    /// events and the finish request. Init logs an error when it is not set.
    /// </summary>
    public MissionDetails details;
    public GameObject teleportPrefab;
    public Transform teleportTransform;
    public GameObject groundTeleportObject;
    public NPC[] npcList;
    public List<ParticleSystem> finishGroundTeleportEffects = new List<ParticleSystem>();
    
    /// <summary>
    /// Picked by AddPathShowerIfNeeded, either from a scene object or from teleportTransform.
    /// </summary>
    protected Transform destinationPoint;
    
    /// <summary>
    /// One of the three conditions of ConnectionNeeded. Both the finish-success and the
    /// finish-failure handlers clear it.
    /// </summary>
    public bool connectionRequired = false;
    /// <summary>
    /// Spawn position shared by the leader and every party member.
    /// </summary>
    public Vector3 heroPosition = new Vector3(1, 0, 1);

    /// <summary>
    /// Set by ShowVictory. The finish handlers tell this view whether the result was sent, but only
    /// when it exists.
    /// </summary>
    protected UIFightResult _uiFightResult;
    protected bool isSceneLoaded = false;
    protected bool initialized = false;
    /// <summary>
    /// Both lazy properties create their object on first read, so callers never get null.
    /// </summary>
    private LevelStatistics _levelStatistics;

    public LevelStatistics LevelStatistics
    {
        get
        {
            return _levelStatistics ?? (_levelStatistics = new LevelStatistics());
        }
    }

    private LevelProgress _levelProgress;
    public LevelProgress LevelProgress
    {
        get
        {
            return _levelProgress ?? (_levelProgress = new LevelProgress());
        }
    }

    /// <summary>
    /// True while a finished-level result is stored in local settings. RemoveFinishedParams clears
    /// it once the server accepts the result.
    /// </summary>
    public static bool IsSerializedRequestAvailable
    {
        get { return AccountState.LocalSettings.FinishResult != null; }
    }

    private bool pausedOnDisconnect = false;

    /// <summary>
    /// A connection is needed when a purchase is unfinished, when the game is not single-player, or
    /// when connectionRequired is set.
    /// </summary>
    public bool ConnectionNeeded
    {
        get
        {
            return
                PurchasesTool.UnfinishedPurchase != null ||
                !AccountState.isSinglePlayer ||
                connectionRequired;
        }
    }

    /// <summary>
    /// Room joined by StartConnectToRoom. The default is the home room, and subclasses override it
    /// to join their own room.
    /// </summary>
    public virtual string RoomName
    {
        get { return HomeGameManager.HomeRoomName; }
    }

    /// <summary>
    /// Ошибка отправки результата миссии.
    /// </summary>
    private bool _fightResultSendFail = false;

    /// <summary>
    /// Records the finish statistics and gathers the ids of this account's dead heroes. It then
    /// sends the loot totals, used items, killed mobs, random seed and play time in one request.
    /// Success goes to OnFinishResponse and failure to OnFinishFailed.
    /// </summary>
    public virtual void SendResult()
    {
        Statistics.AddFinishLevelEvent(MissionType.SinglePlayer, (short)LevelProgress.LevelNumber, LevelProgress.IsWin, LevelProgress.TimePlay);
        LevelProgress.WriteInfo(LevelProgress.LevelNumber.ToString());
        foreach (Buddy buddy in Hero.party)
        {
            // Only party heroes owned by the current account and dead at finish are reported;
            // buddies of other accounts are skipped.
            if (buddy.heroView.AccountId == AccountState.UserInfo.Id && buddy.unit.IsDead)
            {
                LevelProgress.KilledHeroIds.Add(buddy.heroView.Id);
            }
        }

        if (AccountState.isSinglePlayer)
        {
            LevelProgress.SerializeFinishedParams();
        }

        // The level number comes from details here, while Init copied details.levelNumber into
        // LevelProgress.LevelNumber when details was set.
        Operations.FinishLevelOp.SendRequest(OnFinishResponse,
            new FinishLevelRequest((short)details.levelNumber, LevelProgress.LootedGold, LevelProgress.LootedCrystal, LevelProgress.LootedBags, LevelProgress.ReviveCount, LevelProgress.IsWin, LevelProgress.UsedItems.ToArray(), LevelProgress.KilledMobsHashtable, LevelProgress.KilledHeroIds.ToArray(), LevelProgress.LootedBronzeBags, LevelProgress.SoloMid, AccountState.RandomSeed, LevelProgress.TimePlay),
            OnFinishFailed);
    }

    /// <summary>
    /// Clears the stored finish result first, so it is not reported again. It then turns the raw
    /// item data into game items and hands them, with the share bonus, to ReadFinishLevelResponce.
    /// </summary>
    private void OnFinishResponse(FinishLevelResponse response)
    {
        RemoveFinishedParams();
        ReadFinishLevelResponce(ItemResponseData.DeserializeToGameItems(response.Items), response.SocialShareBonus);
    }

    #region Unity functions
    protected virtual void Awake()
    {
        // If another manager is already current, the older one is destroyed and this one takes
        // over, so the newest scene's manager wins.
        if (current != null)
        {
            Log.e("Duplicate GameManager on scene Old:{0} new:{1} , remove older", current.name, name);
            Destroy(current.gameObject);
        }

        // Global state from the previous scene is reset here: spawner flag, unit registry, loot
        // counters, observers and time scale. This happens before Init adds anything for this
        // scene.
        SceneLoader.WaitForSceneLoading();
        EnemySpawner.isWorking = false;
        UnitCollection.ClearAll();
        stopReconnect = false;
        LevelProgress.HaveExperienceBuff = false;
        LevelProgress.LootedBags = 0;
        LevelProgress.LootedGold = 0;
        LevelProgress.ReviveCount = 0;
        LevelProgress.LootedScore = 0;

        if (NGUITools.FindActive<InvDatabase>().Length < 1)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Database not loaded!.");
        }

        current = this;

        AccountState.isNetwork = false;
        PhotonNetwork.offlineMode = offlineMode;

        // Removes observers left over from earlier scenes. RegisterNotification in Init adds this
        // scene's own observers afterwards.
        DelegateNotificationCenter.DefaultCenter.Clean();

        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

        // Builds four heroes with ids 0 to 3, each listing two other ids as its party. The leader
        // is chosen by casting offlineHeroType to a byte.
        if (offlineMode)
        {
            AccountState.UpdateHero(HeroData.CreateNewHero(0, CommonTypes.HeroType.AxeMan, new Int64[] { 1, 2 }));
            AccountState.UpdateHero(HeroData.CreateNewHero(1, CommonTypes.HeroType.SwordsMan, new Int64[] { 0, 2 }));
            AccountState.UpdateHero(HeroData.CreateNewHero(2, CommonTypes.HeroType.Archer, new Int64[] { 0, 1 }));
            AccountState.UpdateHero(HeroData.CreateNewHero(3, CommonTypes.HeroType.Mage, new Int64[] { 1, 2 }));
            AccountState.SetLeader((byte)offlineHeroType);
        }
        else
        {
            Log.i("Awake");
            // Set only on the online path.
            isSceneLoaded = true;
        }
    }

    /// <summary>
    /// Resets the mission-ended flag so a new mission can end again, then starts the connection
    /// check.
    /// </summary>
    protected virtual void Start()
    {
        LevelProgress.IsMisionEnded = false;
        StartConnectIfCan();
    }

    /// <summary>
    /// Checks the internet asynchronously. On success it joins the room. Otherwise it shows a
    /// reconnect alert whose retry calls this method again, so it loops until it connects or the
    /// player goes to the main menu.
    /// </summary>
    private void StartConnectIfCan()
    {
        Connection.Instance.HaveInternetConnection(r=>
        {
            if (r)
            {
                StartConnectToRoom();
            }else
                AlertManager.ShowReconnectAlert(CustomErrorCode.GeneralConnectionFailure, GoToMainMenu, StartConnectIfCan);
        });
    }

    /// <summary>
    /// Joins RoomName as an offline room with a guest login. Success calls FinishSyncServer and
    /// failure calls OnConnectFail.
    /// </summary>
    protected virtual void StartConnectToRoom()
    {
        Connection.Instance.ConnectToRoom(RoomName, FinishSyncServer, OnConnectFail, Connection.RoomType.Offline, LoginInfoKind.Guest);
    }

    protected virtual void FinishSyncServer()
    {
        // Here should be called all functions that require photon network, before scene initialization.
        AlertManager.HideAlert();
        SceneLoader.HideIfLoadingComplete();
        // Init runs only while no hero exists, so a later successful connection does not rebuild
        // heroes that are already in the scene.
        if (Hero.instance == null)
        {
            Init();
        }
    }

    /// <summary>
    /// Execute before game object destroy.
    /// </summary>
    protected void OnDestroy()
    {
        Log.i("OnDestroy");
        // Awake sets current to the new manager before the older object's deferred destruction
        // runs. This check therefore keeps the older manager's OnDestroy from clearing the newer
        // one.
        if (current == this)
            current = null;
    }

    /// <summary>
    /// Going to background opens the pause menu unless an interactive view is showing. Coming back
    /// requires, in addition, that no popup is already open, so a second menu is not stacked.
    /// </summary>
    protected virtual void OnApplicationPause(bool sleep)
    {
        Log.i(string.Format("Application pause {0}, network state {1}", sleep, PhotonNetwork.connected));

        if (sleep)
        {
            // Application set on pause
            Log.i("Start disconnect at sleep.");
            if (!UIManager.IsInteractiveViewVisible)
                PopUpController.OpenPopUp(Popups.PauseMenu, false, "GUI", true);
        }
        else
        {
            if (!UIManager.IsInteractiveViewVisible && !PopUpController.IsAnyPopupActive())
                PopUpController.OpenPopUp(Popups.PauseMenu, false, "GUI", true);
        }
    }

    /// <summary>
    /// The retry here calls StartConnectToRoom directly, without the internet check that
    /// StartConnectIfCan does.
    /// </summary>
    protected virtual void OnConnectFail()
    {
        SceneLoader.HideIfLoadingComplete();
        AlertManager.ShowReconnectAlert(CustomErrorCode.ConnectionLost, GoToMainMenu, StartConnectToRoom);
    }

    /// <summary>
    /// Static so it can serve as an alert callback. It rolls back any temporary experience through
    /// the current manager before loading the main menu.
    /// </summary>
    private static void GoToMainMenu()
    {
        if (current != null)
        {
            current.CheckExp();
        }
        SceneLoader.LoadScene("MainMenu");
    }

    private void ChangeLeader()
    {
        Hero.StopForcePositionForParty();

        // The integer Random.Range excludes its upper bound, so only the hero type values 0, 1 and
        // 2 can be chosen.
        ChooseHeroMenu.OnHeroSelectionConfirm((HeroType)(byte)UnityEngine.Random.Range(0,3), OnChangeLeader, false);
    }
    
    /// <summary>
    /// On confirmation it tears down the party and hero UI and replaces the leader. It then
    /// rebuilds the party under the same rules as CreateHeroes.
    /// </summary>
    private void OnChangeLeader(bool obj)
    {
        if (obj)
        {
            ClearHeroData();
            var heroObj = Hero.Unit.gameObject;
            // The old leader's position is read before the object is destroyed, then applied to
            // the new leader.
            var position = heroObj.transform.position;
            DestroyImmediate(heroObj);
            CreateHero();
            Hero.Unit.transform.position = position;
            if (withPartyMembers && !LevelProgress.SoloMid) CreateParty();
        }
    }

    /// <summary>
    /// Runs once per scene after the room sync. The order builds notifications and heroes first,
    /// then the spawner, the path arrow and the title. It sets initialized and hides loading only
    /// after the loot prefabs are loaded.
    /// </summary>
    protected virtual void Init()
    {
        Log.i("Init is called at scene: " + Application.loadedLevelName);
        PurchasesTool.Initialize();
        LevelStatistics.StartTime = Time.time;
        LevelProgress.SoloMid = AccountState.EnabledSoloMode;
        RegisterNotification();
        // Undoes any experience still credited for now before the heroes are built from account
        // state.
        AccountState.RollbackExp();
        CreateHeroes();
        TeleportArriveScript arrive = GetComponent<TeleportArriveScript>();
        if (arrive != null)
        {
            arrive.PlayScript();
        }
        Statistics.AddStartLevelEvent(MissionType.SinglePlayer, (short)LevelProgress.LevelNumber, LevelProgress.SoloMid);

        Statistics.AddFlurryEvent("Start level", "LevelName", details.stringId, "Area", GameParams.GetLocationType((LevelProgressType)(int)details.levelNumber), "Heroic", LevelProgress.SoloMid);

        if (enemySpawner != null)
        {
            enemySpawner.onAllEnemiesDied = OnAllEnemiesDied;
            // A spawner without a collider spawns every enemy at once. When it has a collider,
            // spawning is not started here.
            if (enemySpawner.collider == null)
            {
                enemySpawner.SpawnAllEnemies();
            }
        }

        AddPathShowerIfNeeded();

        // Check if details is set.
        if (details != null)
        {
            UIManager.Instance.ShowNotification(details.Title, 1.5f, 2.5f);
            LevelProgress.LootedExp = 0;
            LevelProgress.LevelNumber = (short)details.levelNumber;
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Details are not set for scene: {0}.",
                             Application.loadedLevelName);
        }

        // Fires the first-start events when this level is beyond the account's finished level. For
        // example, finished level 4 and level 5 fires them.
        if ((int) AccountState.UserInfo.FinishedLevel < (int) LevelProgress.LevelNumber)
        {
            Statistics.AddFlurryEvent("First start level " + details.stringId);
            Statistics.AddFunnelEvent("First start level " + details.stringId);
        }

        if (AccountState.isHomeOrCastle)
        {
            MessageService.Instance.LoadNewsAndEvents(false);
        }
        else
        {
            // Outside home and castle, the bag opens itself through Invoke by method name after
            // 2.5 seconds.
            UIManager.TheMainUI.bagButton.Invoke("OpenBag", 2.5f);
        }

        LootGenerator.LoadPrefabs();

        // ProcessEscapeAction checks this flag before it lets escape open the pause menu.
        initialized = true;
        SceneLoader.HideIfLoadingComplete();

        // Retries a pending video reward 5 seconds after init, only for a user with a nonzero id
        // who is in home or castle.
        if (AccountState.UserInfo.Id != 0 && AccountState.isHomeOrCastle && StateRequestNewChest != 0)
        {
            Invoke("RequestVideoReward", 5f);
        }

        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    /// <summary>
    /// Marks the request as fresh (state 2). It starts WaitCloseInap by name, which lets it be
    /// stopped by name.
    /// </summary>
    public void InvokeRequestVideoRewive()
    {
        StateRequestNewChest = 2;
        StartCoroutine("WaitCloseInap");

    }

    /// <summary>
    /// Waits at least one second of real time, which pause and time scale do not affect. It then
    /// waits until no popup is open before asking for the video.
    /// </summary>
    IEnumerator WaitCloseInap()
    {
        float pauseEndTime = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        while (PopUpController.IsAnyPopupActive())
        {
            yield return 0;
        }
        RequestVideoReward();
    }

    private void RequestVideoReward()
    {
        Log.i("RequestVideoReward {0}", StateRequestNewChest);
        UnityAdsInitializer.RequstTransaction(OnVideoRewardChest);
    }

    /// <summary>
    /// Success resets the state to 0. A first failure at state 2 drops it to 1 and shows a wait
    /// alert. A failure at state 1 leaves it unchanged and shows no alert, and Init retries on a
    /// later visit.
    /// </summary>
    private void OnVideoRewardChest(bool b)
    {
        Log.i("OnVideoRewardChest state:{0} complete:{1}", StateRequestNewChest, b);
        if (!b)
        {
            //show alert
            if (StateRequestNewChest == 2)
            {
                StateRequestNewChest = 1;
                AlertManager.HideAlert();
                AlertManager.ShowAlert(Language.Get("FreeCrystal.Title", "Screens"),
                                   Language.Get("Alert.WatchVideo.Wait.Massage", "Screens"));
            }
        }
        else
        {
            StateRequestNewChest = 0;
        }
    }

    private void ShowMysteryBagTutorial()
    {
        UIManager.ShowTutorial(
            "Tutorial:MysteryBag.Title",
            "Tutorial:MysteryBag.Text",
            "tutorial_mystery_bags",
            null);
    }

    /// <summary>
    /// Starts from the mission type's bag count. The arena raid types override it in the order
    /// Nazgul, Dragon, Boss, and a dungeon overrides it only when its type parses as valid.
    /// </summary>
    private byte MaxBagCount
    {
        get
        {
            var missionType = (CommonTypes.LevelProgressType) details.levelNumber;
            byte maxBagCount = missionType.GetBagCount();
            if (AccountState.isNazgulArena)
                maxBagCount = CommonTypes.RaidType.Nazgul.GetBagCount();
            else if (AccountState.isDragonArena)
                maxBagCount = CommonTypes.RaidType.Dragon.GetBagCount();
            else if (AccountState.isBossArena)
                maxBagCount = CommonTypes.RaidType.Boss.GetBagCount();
            else if (AccountState.isDungeon)
            {
                var dungeonType = details.stringId.DungeonTypeFromLevelName();
                if (dungeonType != CommonTypes.DungeonType.Invalid)
                    maxBagCount = dungeonType.GetMaxBagsCount();
            }
            return maxBagCount;
        }
    }

    public void LootBag()
    {
        // Caps the looted count. For example, with 3 looted and a cap of 3, Math.Min(4, 3) keeps
        // it at 3.
        LevelProgress.LootedBags = (byte) Math.Min((byte)LevelProgress.LootedBags + 1, MaxBagCount);
        //Tutorial mystery bags
        if ((byte) LevelProgress.LootedBags == 2 && (short) LevelProgress.LevelNumber == 0 &&
            !TutorialScroll.IsTutorialPassed(ScrollTutorials.MysteryBag))
        {
            ShowMysteryBagTutorial();
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.MysteryBag);
        }
    }

    public void LootSilverBag()
    {
        // The silver bag cap comes from the dungeon type parsed from the level's string id.
        int maxBagCount = details.stringId.DungeonTypeFromLevelName().GetMaxSilverBagsCount();
        LevelProgress.LootedSilverBags = (byte) Mathf.Min((byte)LevelProgress.LootedSilverBags + 1, maxBagCount);
    }

    public void LootGoldBag()
    {
        // Gold bags are capped by the Dark raid gold-bag count, whatever the current level is.
        LevelProgress.LootedGoldBags = (byte)Mathf.Min((byte)LevelProgress.LootedGoldBags + 1, CommonTypes.RaidType.Dark.GetGoldBagCount());
    }

    public void LootBronzeBag()
    {
        // The bronze bag cap depends on the level type and on whether solo mode is on.
        byte maxBronzeBags = ((LevelProgressType) (short) LevelProgress.LevelNumber)
                                                    .GetBronzeBagCount(LevelProgress.SoloMid);
        LevelProgress.LootedBronzeBags = (byte) Mathf.Min((byte) LevelProgress.LootedBronzeBags + 1, maxBronzeBags);
    }

    /// <summary>
    /// Gold and crystals are added without a cap. Their totals go into the finish request and into
    /// OnMissionFinished.
    /// </summary>
    public void LootGold(short amount)
    {
        LevelProgress.LootedGold +=  amount;
    }

    public void LootCrystals(short amount)
    {
        LevelProgress.LootedCrystal +=  amount;
    }

    /// <summary>
    /// Decides whether another bag may drop. In dungeons the dungeon cap applies whatever isBoss
    /// is; elsewhere the boss or mob count of the mission type applies.
    /// </summary>
    public bool AvailableBags(bool isBoss)
    {
        var missionType = (CommonTypes.LevelProgressType)details.levelNumber;
        int maxBagCount;
        if (AccountState.isDungeon)
        {
            var dungeonType = details.stringId.DungeonTypeFromLevelName();
            maxBagCount = dungeonType.GetMaxBagsCount();
        }
        else
        {
            maxBagCount = isBoss ? missionType.GetBossBagCount() : missionType.GetMobBagCount();
        }
        // Compares bags generated so far, not bags looted, with the cap. For example, with a cap
        // of 2, a count of 1 gives true and a count of 2 gives false.
        return LevelProgress.GeneratedBags < maxBagCount;
    }

    /// <summary>
    /// Silver bags can drop only in dungeons; every other level returns false.
    /// </summary>
    public bool AvailableSilverBags()
    {
        if (AccountState.isDungeon)
        {
            var dungeonType = details.stringId.DungeonTypeFromLevelName();
            int maxBagCount = dungeonType.GetMaxSilverBagsCount();
            return LevelProgress.GeneratedSilverBags < maxBagCount;
        }
        return false;
    }

    /// <summary>
    /// Clears the hero UI, destroys every party object that is not null, and empties the list. The
    /// leader object is not destroyed here.
    /// </summary>
    private void ClearHeroData()
    {
        UIManager.Instance.ClearHeroUI();
        foreach (var buddy in Hero.party)
        {
            if (buddy != null)
                Destroy(buddy.gameObject);
        }
        Hero.party.Clear();
    }

    /// <summary>
    /// Instantiates the current hero's prefab and registers it as the leader. It points the camera
    /// at the leader and raises onHeroInitialized.
    /// </summary>
    private void CreateHero()
    {
        GameObject heroObject = InstantiateHero(AccountState.CurrentHero.Type);
        // On a failed instantiate it returns before Hero.SetHero, so the camera and
        // onHeroInitialized are left untouched.
        if (heroObject == null)
        {
            Log.e("CreateHero fail {0}", AccountState.CurrentHero.Type);
            return;
        }

        Hero.SetHero(heroObject.GetComponent<BaseUnitCharacter>(), AccountState.CurrentHero);
        
        // Snaps the follow camera to the new leader, when the main camera has that component.
        CameraFollowTargets camera = Camera.main.GetComponent<CameraFollowTargets>();
        if (camera != null)
        {
            camera.target = Hero.Unit.transform;
            camera.MoveCameraToTarget(true);
        }
        

        if (onHeroInitialized != null)
            onHeroInitialized(Hero.Unit);
    }

    private void CreateHeroes()
    {
        ClearHeroData();
        CreateHero();
        if (withPartyMembers && !LevelProgress.SoloMid) CreateParty();
    }

    /// <summary>
    /// Spawns each party hero of the current leader at heroPosition, then moves the party to their
    /// home positions.
    /// </summary>
    protected virtual void CreateParty()
    {
        int partyMemberCount = 0;
        foreach (HeroView hero in AccountState.CurrentHero.Party)
        {
            GameObject partyPrefab = LoadPrefab(hero.Type);
            GameObject partyMember = Instantiate(partyPrefab, heroPosition, Quaternion.identity) as GameObject;
            // Party members get indices 0, 1, 2 and so on, in the order of the leader's party
            // list.
            Hero.AddPartyMember(partyMember.GetComponent<BaseUnit>(), hero, partyMemberCount);
            partyMemberCount++;
        }
        Hero.ForceHomePosition();
    }

    /// <summary>
    /// Wires enemy deaths, health and mana potion changes, and defeat to this manager. Awake
    /// cleaned the center beforehand.
    /// </summary>
    private void RegisterNotification()
    {
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnAnyEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreHealth, DelegateNotificationCenter.NotificationID.OnChangeHealPotion);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreMana, DelegateNotificationCenter.NotificationID.OnChangeManaPotion);
        DelegateNotificationCenter.DefaultCenter.AddObserver(ShowDefeat, DelegateNotificationCenter.NotificationID.OnDefeat);
    }

    private void AddPathShowerIfNeeded()
    {
        if (PathShower.Instance != null)
        {
            PathShower.Instance.onTargetAchieve = OnPathTargetAchieve;
            
            // A scene object named DestinationPoint takes priority over teleportTransform as the
            // arrow target.
            if (GameObject.Find("DestinationPoint") != null)
            {
                destinationPoint = GameObject.Find("DestinationPoint").transform;
            }
            else if (teleportTransform != null)
            {
                destinationPoint = teleportTransform;
            }
            
            // The arrow to the destination shows only when there are no navigation points and the
            // level is not a dungeon.
            if (destinationPoint != null && PathShower.Instance.navigationPoints.Count == 0 && !AccountState.isDungeon)
            {
                // Если нет других точек (спавнеров), то показать путь к телепорту
                PathShower.Instance.stoppingDistance = 5f;
                PathShower.Target = destinationPoint;
                PathShower.ShowArrow();
            }
        }
    }

    protected virtual void OnPathTargetAchieve(GameObject target)
    {
        PathShower.HideArrow();
        // Unsubscribes itself so the arrow is hidden only once per target.
        PathShower.Instance.onTargetAchieve -= OnPathTargetAchieve;
    }

    /// <summary>
    /// Sets IsWin and shows the result screen. It keeps the returned view so the finish handlers
    /// can update it later.
    /// </summary>
    public void ShowVictory()
    {
        // Play time is in whole seconds since Init. For example, a start of 10.0 and a current
        // Time.time of 95.7 gives 85.
        LevelProgress.TimePlay = (int) (Time.time - LevelStatistics.StartTime);
        FightResultInfo info = new FightResultInfo(LevelStatistics);
        LevelProgress.IsWin = true;
        _uiFightResult = UIManager.Instance.ShowFightResult(info);
    }

    protected virtual void ShowDefeat(NotificationCenter.Notification notification)
    {
        // Repeated defeat notifications are ignored while in game-over mode. ReviveParty clears
        // this mode.
        if (LevelProgress.IsGameOverMode)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
                             "Showing defeat again, when in game over mode, notification: {0}.", notification.name);
            return;
        }

        LevelProgress.IsGameOverMode = true;
        LevelProgress.TimePlay = (int)(Time.time - LevelStatistics.StartTime);
        FightResultInfo info = new FightResultInfo(LevelStatistics);
        // The revive mode depends on the mission: a timed mission gets a timeout revive, the
        // infinity tower gets its own mode, and anything else gets a hero revive.
        if (AccountState.isTimedMission)
        {
            info.mode = FightResultInfo.Mode.TimeoutRevive;
        }
        else if (AccountState.isInfinityTower)
        {
            info.mode = FightResultInfo.Mode.InfiniteTower;
        }
        else
        {
            info.mode = FightResultInfo.Mode.HeroRevive;
        }
        info.win = false;
        // Raids other than Dark Tower show the defeat screen. Non-raids show the revive screen
        // instead.
        if(AccountState.isRaid)
        {
            if (!AccountState.isDarkTower)
            {
                UIManager.Instance.ShowFightDefeat(info);
            }
            else
            {
                // In Dark Tower a defeat ends as a victory through ShowVictory.
                info.win = true;
                info.mode = FightResultInfo.Mode.InfiniteTower;
                ShowVictory();
            }
        }
        else
        {
            UIManager.Instance.ShowFightRevive(info);
        }
    }

    public virtual void ReviveParty(bool freeRevive = false)
    {
        // Leaves game-over mode so a later defeat shows its screen again, then revives the leader
        // and charges the revive through LevelProgress.
        LevelProgress.IsGameOverMode = false;
        Hero.instance.ReviveWithAttack();
        LevelProgress.UseRevive(freeRevive);
        Statistics.AddReviveEvent("Crystals Purchase", LevelProgress.ReviveCount, LevelProgress.RevivePrice.Crystal);
        Statistics.AddFlurryFundsEvent("Revive", LevelProgress.RevivePrice, "ReviveCount", LevelProgress.ReviveCount, "CommonCrystalPaid", LevelProgress.PaidForRevive, "MissionName", details.stringId, "Area", GameParams.GetLocationType((LevelProgressType)(int)details.levelNumber));
        // Timed missions are also told about the revive.
        if (AccountState.isTimedMission)
        {
            TimedMission.instance.Revive();
        }
    }

    /// <summary>
    /// Virtual, so subclasses can change how the leader is spawned. The default loads the prefab by
    /// type name at heroPosition.
    /// </summary>
    public virtual GameObject InstantiateHero(HeroType heroType)
    {
        return Instantiate(LoadPrefab(heroType), heroPosition, Quaternion.identity) as GameObject;
    }

    protected void OnRestoreHealth(NotificationCenter.Notification notification)
    {
        LevelStatistics.HpPotionUsed++;
    }

    protected void OnRestoreMana(NotificationCenter.Notification notification)
    {
        LevelStatistics.MpPotionUsed++;
    }

    protected void RegisterKilledMob(Types.MobType mobType, byte level)
    {
        // Mob type and level are combined into one short key, so killedMobs holds a separate count
        // for each type and level pair. A key's first kill starts at 1.
        short mobTypeLevel = Types.MobTypeLevel.Combine(mobType, level);
        if (LevelProgress.killedMobs.ContainsKey(mobTypeLevel))
        {
            LevelProgress.killedMobs[mobTypeLevel]++;
        }
        else
        {
            LevelProgress.killedMobs[mobTypeLevel] = 1;
        }
    }

    protected virtual void OnAnyEnemyDeath(NotificationCenter.Notification notification)
    {
        BaseEnemy enemy = (BaseEnemy)notification.sender;
        // In raids a kill counts toward the statistics only when the damaging unit's PhotonView id
        // matches the local leader's. Elsewhere every death counts.
        if (AccountState.isRaid)
        {
            if (enemy.DamageFromUnit != null)
            {
                PhotonView datamageFromView = enemy.DamageFromUnit.GetComponent<PhotonView>();
                if (datamageFromView != null && datamageFromView.viewID == Hero.Unit.GetComponent<PhotonView>().viewID)
                {
                    LevelStatistics.Killed++;
                    Log.i("OnAnyEnemyDeath is my kill");
                }
            }
        }
        else
        {
            LevelStatistics.Killed++;
        }

        // The mob registry and the boss or mob achievement counters are updated for every enemy
        // death, raid or not.
        RegisterKilledMob(enemy.mobType, enemy.level);
        if (enemy.mobType.IsBoss())
        {
            AccountState.CountKillBoss ++;
            AchievementMngr.KillMobs(AccountState.CountKillBoss, true);
        }
        else
        {
            AccountState.CountKillMob ++;
            AchievementMngr.KillMobs(AccountState.CountKillMob, false);
        }
    }

    /// <summary>
    /// Ends the mission with the teleport at the leader's position and turns on god mode for the
    /// leader.
    /// </summary>
    public void CheatWinMission()
    {
        EndMission(Hero.Unit.transform.position);
        Hero.Unit.godMode = true;
    }

    /// <summary>
    /// Init hooks this to the enemy spawner, so clearing the spawner's enemies ends the mission.
    /// </summary>
    protected virtual void OnAllEnemiesDied()
    {
        EndMission();
    }

    /// <summary>
    /// Marks the mission ended and sets the start-package flag. It opens the teleport with Solo or
    /// Mission experience depending on solo mode.
    /// </summary>
    protected virtual void EndMission(Vector3? teleportPosition = null)
    {
        LevelProgress.IsMisionEnded = true;
        if (!AccountState.NeedShowStartPackage)
            AccountState.NeedShowStartPackage = true;

        ShowTeleport(LevelProgress.SoloMid ? ExperienceType.Solo : ExperienceType.Mission, teleportPosition);
    }

    protected void ShowTeleport(ExperienceType experienceType, Vector3? tPosition = null)
    {
        // When no prefab is assigned it logs an error and falls back to the BaseTeleport resource.
        if (teleportPrefab == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No arenaTeleport prefab assigned at: {0}.", Application.loadedLevelName);
            teleportPrefab = Resources.Load("BaseTeleport") as GameObject;
        }

        if (teleportPrefab != null)
        {
            PathShower.HideArrow();
            GameObject newTeleport = Instantiate(teleportPrefab) as GameObject;

            // The teleport goes to the explicit position if one is given, otherwise to
            // teleportTransform, otherwise to the origin.
            if (tPosition.HasValue)
            {
                newTeleport.transform.position = tPosition.Value;
            }
            else
            {
                newTeleport.transform.position = (teleportTransform == null) ? Vector3.zero : teleportTransform.position;
            }

            // While the ground object rises 0.5 units over 1.3 seconds, the teleport's collider
            // stays disabled. EnableTeleport turns it back on after the same delay, so the
            // teleport cannot be entered mid-animation.
            if (groundTeleportObject != null)
            {
                var delay = 1.3f;
                newTeleport.collider.enabled = false;
                var pos = groundTeleportObject.transform.position;
                iTween.MoveTo(groundTeleportObject, new Vector3(pos.x, pos.y + 0.5f, pos.z), delay);
                StartCoroutine(EnableTeleport(newTeleport.collider, delay));
            }

            foreach (var finishGroundTeleportEffect in finishGroundTeleportEffects)
            {
                finishGroundTeleportEffect.Play();
            }

            // Drop bronze bag
            if (LevelProgress.SoloMid)
            {
                // Solo mode drops a bronze bag at the teleport.
                var bonus = (GameObject) Resources.Load("LootBagBronze");
                LootGenerator.ThrowItem(bonus, newTeleport.transform.position);
            }
        }
        else
        {
            // If even the fallback prefab fails to load, victory is shown after 2 seconds instead.
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No arenaTeleport prefab assigned at: {0}.", Application.loadedLevelName);
            Invoke("ShowVictory", 2f);
        }

        // Raids and dungeons credit no experience here.
        if (!AccountState.isRaid && !AccountState.isDungeon)
        {
            // The experience total depends on hero level, on whether this is the first clear of
            // the level, on the level type, on the experience buff and on solo mode.
            LevelProgress.LootedExp = LevelProgress.KilledMobs.GetFullExp((byte)AccountState.CurrentHeroLevel, (short)LevelProgress.LevelNumber > AccountState.UserInfo.FinishedLevel, (LevelProgressType)details.levelNumber, LevelProgress.HaveExperienceBuff, LevelProgress.SoloMid);
            if (LevelProgress.LootedExp > 0)
            {
                // Credits only the part above the hero's FakeExp. For example, 120 looted with 20
                // fake gives 100. The flag lets CheckExp roll this back.
                AccountState.UpdateExp(LevelProgress.LootedExp - AccountState.CurrentHero.FakeExp, experienceType);
                LevelProgress.IsExpAddedTemporary = true;
            }
        }
    }

    /// <summary>
    /// Rolls back the experience credited for now and clears the flag, so further calls do nothing
    /// until ShowTeleport credits again.
    /// </summary>
    public void CheckExp()
    {
        if (LevelProgress.IsExpAddedTemporary)
        {
            AccountState.RollbackExp();
            LevelProgress.IsExpAddedTemporary = false;
        }
    }

    /// <summary>
    /// Uses scaled time, so pausing delays re-enabling the collider.
    /// </summary>
    IEnumerator EnableTeleport(Collider col, float delay)
    {
        yield return new WaitForSeconds(delay);
        col.enabled = true;
    }

    /// <summary>
    /// Indices 0 to 2 are the general tips, which FinishLevel picks from, and index 3 is used for
    /// raids.
    /// </summary>
    private static readonly string[] howWinTexts = { "HowToWin.Text0", "HowToWin.Text1", "HowToWin.Text2", "HowToWin.Raid" };

    private void ShowHowToWin(string text = "")
    {
        // Raids always show the tip, without an image. Elsewhere there is a 50% chance of the tip,
        // with BackFromMission as its callback.
        if (UnityEngine.Random.Range(0, 2) == 0 || AccountState.isRaid)
        {
            UIManager.ShowTutorial("Tutorial:HowToWin.Title", "Tutorial:" + text, AccountState.isRaid ? null : "tutorial_how_to_win", BackFromMission);
        }
        else if (PromotionManager.IsFreeGiftAvailable() || PromotionManager.IsPromotionAvailable())
        {
            // Otherwise an available promotion opens a popup whose close returns from the mission.
            // With no promotion, the return happens at once.
            GameObject smartShopping = PopUpController.OpenPopUp(Popups.SmartShoppingAdv, false, "GUI");
            SmartShoppingAdv shopping = smartShopping.GetComponent<SmartShoppingAdv>();
            if (shopping != null)
            {
                shopping.closeDelegate = BackFromMission;
            }
        }
        else
        {
            BackFromMission();
        }
    }

    /// <summary>
    /// Closes popups, updates first-finish progress, then either shows a how-to-win screen or
    /// returns to the given scene.
    /// </summary>
    public void FinishLevel(FightResult result = FightResult.None, string nextScene = "HomeScene")
    {
        Log.i("FinishLevel result: {0} nextScene: {1}", result, nextScene);
        PopUpController.ClosePopUp(false);
        bool win = result == FightResult.Win;
		 
        // A first finish is recorded only on a win whose result was sent without failure, for a
        // level above the finished level and below 33.
        if (win && 
            !_fightResultSendFail &&
            (int)LevelProgress.LevelNumber > (int) AccountState.UserInfo.FinishedLevel &&
            (int)LevelProgress.LevelNumber < 33)
        {
            AccountState.newLevelFinish = true;
            AccountState.UserInfo.FinishedLevel = LevelProgress.LevelNumber;

            Statistics.AddFlurryEvent("First finish level " + details.stringId);
            Statistics.AddFunnelEvent("First finish level " + details.stringId);
        }

        // Raid losses always show the raid tip. Raid wins go straight back.
        if (AccountState.isRaid)
        {
            if (!win)
            {
                ShowHowToWin(howWinTexts[3]);
            }
            else
            {
                BackFromMission(nextScene);
            }
        }
        else
        {
            bool isHowToWinTutorialPassed = TutorialScroll.IsTutorialPassed(ScrollTutorials.HowToWin);
            // Counts consecutive losses including this one. A win keeps the stored count, though
            // the storage below then resets it to 0 once the tutorial is passed.
            int lastLostCount = AccountState.Progress.DefeatCount + (win ? 0 : 1);
            bool isInappInitiated = false;
            if (!win)
            {
                if (!isHowToWinTutorialPassed || lastLostCount == 5)
                {
                    // Before the tutorial is passed, losses 1, 2 and 3 show tips 0, 1 and 2 in
                    // order. After that, only the fifth consecutive loss shows a random tip from 0
                    // to 2.
                    int index = !isHowToWinTutorialPassed ? lastLostCount-1 : UnityEngine.Random.Range(0, 3);
                    ShowHowToWin(howWinTexts[index]);
                    isInappInitiated = true;
                }
            }

            // A how-to-win screen starts the return from its own callbacks, so it is not started
            // here too.
            if (!isInappInitiated)
            {
                BackFromMission(nextScene);
            }

            // Before the tutorial is passed, the third loss (count 3) marks it passed and resets
            // the count to 0. Lower counts are stored as they are.
            if (!isHowToWinTutorialPassed)
            {
                if (lastLostCount > 2)
                {
                    TutorialScroll.MarkTutorialPassed(ScrollTutorials.HowToWin);
                    AccountState.Progress.SynchronizeWithServer();
                    AccountState.Progress.DefeatCount = 0;
                }
                else
                {
                    AccountState.Progress.DefeatCount = lastLostCount;
                }
            }
            else
            {
                // After the tutorial is passed, a win or a count above 4 resets the count to 0.
                // For example, the fifth loss shows a tip and resets it.
                AccountState.Progress.DefeatCount = lastLostCount > 4 || win ? 0 : lastLostCount;
            }
        }
    }

    /// <summary>
    /// Both overloads start TeleportHeroes by name, either with HomeScene or with the given scene.
    /// </summary>
    protected void BackFromMission()
    {
        StartCoroutine("TeleportHeroes", "HomeScene");
    }

    protected void BackFromMission(string levelName)
    {
        StartCoroutine("TeleportHeroes", levelName);
    }

    /// <summary>
    /// Waits half a second of scaled time, then leaves the level.
    /// </summary>
    IEnumerator TeleportHeroes(string levelName)
    {
        yield return new WaitForSeconds(0.5f);
        LeaveLevel(levelName);
    }

    /// <summary>
    /// Always rolls back any temporary experience first. It then picks the exit: raids and the
    /// castle leave the room before loading their scene, and the others load directly.
    /// </summary>
    public void LeaveLevel(string levelName = "HomeScene")
    {
        Log.i("LeaveLevel");
        CheckExp();

        // Raids log the exit and reset the elevator floor to -1. The Castle scene loads only after
        // the room has been left.
        if (AccountState.isRaid)
        {
            Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.ExitRaid, "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
            levelName = "Castle";
            Elevator.CurrentFloor = -1;
            Connection.Instance.LeaveRoom(LoadCastle);
            return;
        }
        else if (AccountState.isInfinityTower)
        {
            // The infinity tower exits to the map instead of the requested scene.
            levelName = "MapScene";
        }
        else if (AccountState.isCastle)
        {
            Connection.Instance.LeaveRoom(LoadMainMenu);
            return;
        }

        SceneLoader.LoadScene(levelName);
    }

    public static void LoadCastle()
    {
        SceneLoader.LoadScene("Castle");
    }

    public static void LoadMainMenu()
    {
        SceneLoader.LoadScene("MainMenu");
    }

    /// <summary>
    /// The Resources path is the hero type's enum name, and the result is null when no GameObject
    /// is found there.
    /// </summary>
    public static GameObject LoadPrefab(HeroType heroType)
    {
        return (Resources.Load(PrefabPath(heroType), typeof(GameObject)) as GameObject);
    }

    public static string PrefabPath(HeroType heroType)
    {
        return heroType.ToString();
    }

    /// <summary>
    /// Clears the stored finish result, which makes IsSerializedRequestAvailable false, and resets
    /// areItemsAlreadyRemoved.
    /// </summary>
    public static void RemoveFinishedParams()
    {
        AccountState.LocalSettings.FinishResult = null;
        InfoGameManager.areItemsAlreadyRemoved = false;
    }

    /// <summary>
    /// Returns false when there is no initialized manager or the pause button is inactive. It
    /// returns true only when the pause popup actually opens.
    /// </summary>
    public static bool ProcessEscapeAction()
    {
        if(InfoGameManager.current == null || !InfoGameManager.current.initialized) return false;
        MainUIElement mainUIElement = UIManager.TheMainUI.pauseButton.GetComponent<MainUIElement>();
        if (mainUIElement == null || !mainUIElement.IsActive()) return false;
        return PopUpController.OpenPopUp(Popups.PauseMenu, false, "GUI", true) != null;
    }

    /// <summary>
    /// Stops every active spawner and sends OnGameOver to every living enemy. It shows a loading
    /// alert, then records potion use and sends the result.
    /// </summary>
    public void SubmitResults()
    {
        var spawners = NGUITools.FindActive<EnemySpawner>();
        foreach (var enemySpawner in spawners)
        {
            enemySpawner.StopSpawn();
        }

        var enemies = UnitCollection.GetUnitByType(UnitType.Enemy);
        foreach (BaseUnit unit in enemies)
        {
            if (!unit.IsDead)
            {
                unit.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnGameOver);
            }
        }

        Log.i("Network state on finish level: {0}.", PhotonNetwork.connectionStateDetailed);
        AlertManager.ShowLoadingAlert(null);

        // Each potion use adds one fixed entry: -10 for a health potion and -20 for a mana potion.
        // For example, 2 health and 1 mana add -10, -10, -20.
        for (int i = 0; i < LevelStatistics.HpPotionUsed; i++)
            LevelProgress.UsedItems.Add(-10L);
        for (int i = 0; i < LevelStatistics.MpPotionUsed; i++)
            LevelProgress.UsedItems.Add(-20L);

        Statistics.AddFlurryEvent("Finish level", "LevelName", details.stringId, 
                                  "Area", GameParams.GetLocationType((LevelProgressType) (int) details.levelNumber), 
                                  "HealthPotion", LevelStatistics.HpPotionUsed, 
                                  "ManaPotions", LevelStatistics.MpPotionUsed,
                                  "ReviveCount", LevelProgress.ReviveCount,
                                  "Win", LevelProgress.IsWin);
        // Resets the failure flag before sending, so only this attempt's outcome counts in
        // FinishLevel.
        _fightResultSendFail = false;
        SendResult();
    }

    /// <summary>
    /// Hides the loading alert, rolls back temporary experience and clears connectionRequired. It
    /// marks the send as failed, so FinishLevel will not record a first finish.
    /// </summary>
    protected void OnFinishFailed(short returnCode)
    {
        AlertManager.HideAlert();
        CheckExp();
        connectionRequired = false;
        _fightResultSendFail = true;
        // A return code of 0 shows nothing and leaves the result view untouched.
        if (returnCode != 0)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Finish level failed {0}.", (CustomErrorCode)returnCode);
            // A wrong finish code shows the connect error. Code 1 shows no alert, and any other
            // code shows the generic request-failed alert. In all of these cases the result view
            // is told.
            if (returnCode == (short)CustomErrorCode.UserWrongFinishCode)
            {
                AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode);
            }
            else if (returnCode != 1)
            {
                AlertManager.ShowAlert(Language.Get("Errors:Connection.RequestFailed"),
                                       Language.Get("Errors:Connection.LevelFinishFailed"));
            }

            if (_uiFightResult != null)
            {
                _uiFightResult.FailedSendResult();
            }
        }
    }

    /// <summary>
    /// Clears the failure flag, hides the loading alert and syncs the mission's funds and items to
    /// the account. It then shows the rewards in the result view, when there is one.
    /// </summary>
    protected void ReadFinishLevelResponce(List<InvGameItem> items, int shareResponse)
    {
        _fightResultSendFail = false;
        AlertManager.HideAlert();
        connectionRequired = false;
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Finish level success.");

        var baseGameManager = current;

        if (items != null)
        {
            // Expects one item per looted bag or silver bag. For example, 3 bags and 1 silver bag
            // expect 4 items. An empty or different count only logs a warning, and the items are
            // still added.
            if (items.Count == 0 || items.Count != (byte) baseGameManager.LevelProgress.LootedBags + baseGameManager.LevelProgress.LootedSilverBags)
            {
                Log.w("Result items count: {0}. Looted bags: {1}, silver looted bags: {2}", items.Count,
                      baseGameManager.LevelProgress.LootedBags, baseGameManager.LevelProgress.LootedSilverBags);
            }
            // Items are added only when the response carried some, but OnMissionFinished below
            // gets the list either way.
            AccountState.AddGeneratedItems(items);
        }
        // Synchronize gold and items
        AccountState.OnMissionFinished(
            details.levelNumber, 
            new Types.Funds(LevelProgress.LootedGold,
            LevelProgress.LootedCrystal, baseGameManager.LevelProgress.LootedTeeth), 
            items);
        if (_uiFightResult != null)
        {
            _uiFightResult.ShowFinishResult(items, shareResponse);
        }
    }
    #endregion
}
