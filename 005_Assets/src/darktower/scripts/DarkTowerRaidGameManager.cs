/*
 * Manages a networked Dark Tower raid. Awake collects spawn points under "HeroPosition", and Init
 * picks one by room player count and starts the PerformIntro coroutine. The coroutine frames the
 * hero, waits up to 30 s for enough players, then starts the DarkTowerSpawner. Floor progress
 * lives in the "CurrentFloor" room property: only the master client raises it, and every client
 * copies it into the static CurrentFloor when room properties change. Rewards come from SetReward,
 * for the top floor on victory and for the floor below the current one on defeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarkTowerRaidGameManager : NetworkGameManager
{
    /// <summary>
    /// The number of one-second waits for players before the raid starts regardless.
    /// </summary>
    private const int MAX_SECOND_WAIT_ANY_PLAYERS = 30; // 30 sec

    public static string roomId = "a";
    public static int AvgUserLevel = 10;

    public static byte CurrentFloor = 1;

    public static int MAX_FLOOR { get { return Common.Helpers.DarkTowerHelper.DarkTower.FloorsCount; } }

    public override string RoomName
    {
        get
        {
            // Built from Elevator.CurrentFloor and roomId; floor 2 with roomId "a" gives
            // "DarkTower2_a".
            return string.Format("{0}{1}_{2}", "DarkTower", Elevator.CurrentFloor, roomId);
        }
    }

    public override void SendResult()
    {
        Statistics.AddFinishRaidEvent(Common.Types.RaidType.Dark, Level, LevelProgress.IsWin, LevelProgress.TimePlay);
        LevelProgress.WriteInfo(" Dark Tower ");

        CustomNetwork.Operations.FinishRaidOp.SendRequest(OnFinishRaid, new Common.Operations.RequestAndResponse.FinishRaidRequest(Common.Types.RaidType.Dark, CurrentFloor, null, LevelProgress.KilledMobsHashtable, LevelProgress.IsWin, AccountState.RandomSeed, LevelProgress.TimePlay), OnFinishFailed);
    }

    void OnFinishRaid(Common.Operations.RequestAndResponse.FinishRaidResponse response)
    {
        ReadFinishLevelResponce(ItemResponseData.DeserializeToGameItems(response.Items), response.SocialShareBonus);
    }

    List<Transform> startHeroSpawnPosition;
    protected override void Awake()
    {
        base.Awake();
        GameObject allPos = GameObject.Find("HeroPosition");
        // The capacity of 6 is only an initial size; every child transform is added.
        startHeroSpawnPosition = new List<Transform>(6);

        foreach (Transform vec in allPos.transform)
        {
            startHeroSpawnPosition.Add(vec);
        }
    }

    protected override void Init()
    {
        // The nth player to join takes child n-1, e.g. a third player gets index 2; Max keeps the
        // index at 0 when the count is 0.
        heroPosition = startHeroSpawnPosition[Mathf.Max(0, PhotonNetwork.room.playerCount - 1)].position;

        base.Init();
        Common.Helpers.DarkTowerHelper.GetFloor(CurrentFloor);
        // This static value is set for all enemies, not only those of this raid.
        BaseEnemy.TIME_DELAY_AFTER_DEATH = 3f;

        StartCoroutine("PerformIntro");
    }

    private bool CanBeStart()
    {
        if (PhotonNetwork.room == null)
            return false;

        // Starting is allowed once the room holds at least CountPlayers players; with no room it
        // always returns false.
        return CountPlayers <= PhotonNetwork.room.playerCount;
    }

    void OnPhotonCustomRoomPropertiesChanged()
    {
        // Falls back to the current value when the property is absent and clamps to a minimum of
        // 1.
        CurrentFloor = (byte)Mathf.Max(1, (int)CustomNetwork.GetRoom<byte>("CurrentFloor", CurrentFloor));
    }

    private void SetReward(byte floor)
    {
        Common.Types.Funds money;
        Dictionary<Common.Types.BagType, byte> bags;

        Common.Helpers.DarkTowerHelper.GetReward(floor, out money, out bags);
        // Money and bags come from the floor argument, but reputation is computed from
        // CurrentFloor.
        LevelProgress.SetLoot(money, 0, Common.Helpers.FinishRaidHelper.GetReputation(Common.Types.RaidType.Dark, CurrentFloor));
        // Only Bronze, Normal, Silver and Gold bags are recorded; any other key is ignored.
        foreach (var item in bags)
        {
            switch (item.Key)
            {
                case Common.Types.BagType.Bronze:
                    LevelProgress.LootedBronzeBags = item.Value;
                    break;
                case Common.Types.BagType.Normal:
                    LevelProgress.LootedBags = item.Value;
                    break;
                case Common.Types.BagType.Silver:
                    LevelProgress.LootedSilverBags = item.Value;
                    break;
                case Common.Types.BagType.Gold:
                    LevelProgress.LootedGoldBags = item.Value;
                    break;
            }
        }

    }

    IEnumerator PerformIntro()
    {
        yield return new WaitForSeconds(5f);
        Hero.Unit.ForceCurrentPosition();

        CameraFollowTargets followCamera = Camera.main.GetComponent<CameraFollowTargets>();
        yield return new WaitForSeconds(.5f);

        followCamera.MoveCameraToNormalDistance(true);
        followCamera.SetTarget(Hero.instance.transform, false);
        Hero.Unit.ForcePositionStop();

        // Ends as soon as enough players are present, or after at most 30 one-second waits.
        for (int i = 0; !CanBeStart() && i < MAX_SECOND_WAIT_ANY_PLAYERS; i++)
        {
            yield return new WaitForSeconds(1);
        }

        yield return new WaitForSeconds(5f);
        GetComponent<DarkTowerSpawner>().StartInit();
        // Spawning starts at the current floor, clamped to at least 1.
        GetComponent<DarkTowerSpawner>().StartSpawn((byte)Mathf.Max(1, (int)DarkTowerRaidGameManager.CurrentFloor));

    }

    private void OnFinishFloor()
    {
        // Reaching MAX_FLOOR ends the raid with that floor's reward; below it, the next floor is
        // spawned.
        if (CurrentFloor == MAX_FLOOR)
        {
            SetReward(CurrentFloor);
            ShowVictory();
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                CustomNetwork.SetRoom<byte>("CurrentFloor", (byte)(CustomNetwork.GetRoom<byte>("CurrentFloor", CurrentFloor) + 1));
            }
            // Spawns with CurrentFloor as currently held by this client.
            GetComponent<DarkTowerSpawner>().StartSpawn(CurrentFloor);
        }

    }

    private bool failLevel;
    private void OnFailFloor()
    {
        // The timeout effect is started only once per level because of failLevel.
        if (failLevel)
            return;

        failLevel = true;

        TimeoutEffect timeoutEffect = EffectsManager.instance.GetComponent<TimeoutEffect>();
        timeoutEffect.StartEffect();
    }

    protected override void ShowDefeat(NotificationCenter.Notification notification)
    {
        // Defeat pays out the last cleared floor: on floor 3 the reward is for floor 2, and Max
        // keeps the byte at 0 or above.
        int check = CurrentFloor - 1;
        SetReward((byte)Mathf.Max(0, check));
        base.ShowDefeat(notification);
    }
}
