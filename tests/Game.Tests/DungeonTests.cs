using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using GameServerStandIn;
using Obravel.Common;
using UnityEngine;
using Xunit;

// The generated dungeons and the infinity tower.
public class DungeonTests : HostTest
{
    string HeroName { get { return "\"" + Hero.instance.name + "\""; } }

    void LogInToTheMap()   // a level 12 leader, 1000 gold, 100 crystals
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 20000;
        GameServer.AccountFunds = new Funds(1000, 100, 0);
        LogInAsNewPlayer();
        Host.LoadScene("MapScene");
        Host.Wait(2);
    }

    static void WaitFor(string name)
    {
        for (int i = 0; i < 120 && GameObject.Find(name) == null; i++) Host.Wait(1);
    }

    [Fact]
    public void ALockedDungeonIsUnlockedFoughtToItsCentreAndFinished()
    {
        GameServer.DungeonRows[0].NextStartTime = CustomDate.Now + 300;
        LogInToTheMap();
        Tap("Flag.LevelDungeon1 OnClick", "wait 1", "dungeonBlock OnUnlock", "wait 1", "confirmButton OnClick", "wait 2");
        Assert.Equal(99, AccountState.UserInfo.Funds.Crystal);                      // five minutes left: one crystal
        Tap("MissionDetailsDungeon(Clone) OnStart", "wait 5", "TutorialScroll(Clone) CloseScroll");
        Tap("\"Crossroad 0x0\" OnTriggerEnter " + HeroName);                       // the last room
        WaitFor("BaseTeleport(Clone)");
        Tap("BaseTeleport(Clone) OnTriggerEnter " + HeroName, "wait 3", "FightResultUI(Clone) FinishLevel", "wait 3");

        Assert.Contains("FinishTheDungeonRequest - [76]=0;", Log.ToString());
        Assert.Equal("HomeScene", Host.CurrentScene);
        Assert.Equal(2, LevelDungeonGameManager.LevelNumber);                       // the answer's progress
        Assert.True(LevelDungeonGameManager.NextStartTime > CustomDate.Now);
        Assert.Equal(2, AccountState.UserInfo.Funds.Teeth);
    }

    [Fact]
    public void ADungeonsReviveIsPaidWhenTheDungeonEnds()
    {
        LogInToTheMap();
        Tap("Flag.LevelDungeon1 OnClick", "wait 1", "MissionDetailsDungeon(Clone) OnStart", "wait 5", "TutorialScroll(Clone) CloseScroll");
        Tap("\"Crossroad 0x0\" OnTriggerEnter " + HeroName, "wait 1");             // the centre's enemies
        Hero.Unit.Hp = 5;
        WaitFor("FightReviveUI(Clone)");
        Assert.Contains("reviveCost: 3", Tap("screen"));
        Tap("FightReviveUI(Clone) ReviveParty", "wait 1");
        Assert.Equal(100, AccountState.UserInfo.Funds.Crystal);                     // kept apart until the end, as a mission's
        WaitFor("BaseTeleport(Clone)");
        Tap("BaseTeleport(Clone) OnTriggerEnter " + HeroName, "wait 3", "FightResultUI(Clone) FinishLevel", "wait 3");
        Assert.Equal(new[] { 97, 97 }, new[] { AccountState.UserInfo.Funds.Crystal, GameServer.AccountFunds.Crystal });
    }

    [Fact]
    public void TheDungeonIsWalkedRoomByRoomFoughtAndLeftByItsTeleport()
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 2500;                      // level 6, the dungeon's
        LogInAsNewPlayer();
        Host.LoadScene("MapScene");
        Tap("wait 2", "Flag.LevelDungeon1 OnClick", "wait 1", "MissionDetailsDungeon(Clone) OnStart", "wait 5", "TutorialScroll(Clone) CloseScroll");
        for (int i = 0; i < 60 && GameObject.Find("FightResultUI(Clone)") == null; i++)   // towards the centre, and at the enemies of each room entered
        {
            bool enemies = System.Array.Exists(Object.FindObjectsOfType(typeof(BaseEnemy)), e => !((BaseEnemy)e).IsDead);
            Tap(enemies ? "click SkeletonEnemy(Clone)" : "click Ground", "wait 2");
        }

        DungeonCrossroad[] rooms = System.Array.FindAll(DungeonLevelGenerator.Active.crossroads, c => c != null);
        Assert.True(System.Array.FindAll(rooms, c => !c.collider.enabled && c.GetComponent<DungeonSpawner>().EnemiesInfo != null).Length >= 2);   // a room on the way and the centre
        Assert.Contains("FinishTheDungeonRequest - [76]=0;", Log.ToString());
        Assert.Contains("[168]=True;", Log.ToString());                              // won
        Assert.DoesNotContain("Exception", Log.ToString());                          // the entrance and the first room (no enemies) throw nothing
    }

    [Fact]
    public void TheTowerIsClimbedFloorByFloorAndItsRewardTakenAtTheTop()
    {
        LogInToTheMap();
        Tap("Flag.LevelInfiniteTower OnClick", "wait 1", "MissionDetailsCity(Clone) OnStart", "wait 5",
            "InfiniteTowerStart(Clone) OnStartClick", "wait 1");                        // the Dark Tower event is on: no question
        Assert.Equal(950, AccountState.UserInfo.Funds.Gold);                        // floor 1's entrance
        WaitFor("InfiniteTowerFloorClear(Clone)");
        Tap("InfiniteTowerFloorClear(Clone) OnContinueClick", "wait 4");
        Assert.Equal(3, InfoGameManager.current.enemySpawner.ShouldSpawn);          // floor 2's preset
        WaitFor("InfiniteTowerFloorClear(Clone)");
        Tap("InfiniteTowerFloorClear(Clone) OnGetRewardClick", "wait 1", "confirmButton OnClick", "wait 3", "FightResultUI(Clone) FinishLevel", "wait 3");

        Assert.Equal("MapScene", Host.CurrentScene);
        Assert.Equal(2, GameServer.TowerInfo % 1000);
        Assert.Equal(950 + 138, AccountState.UserInfo.Funds.Gold);                  // (55 + 60) gold, +20% for two in a row
    }

    [Fact]
    public void TheTowerPastItsHundredthFloorSpawnsItsEnemies()
    {
        GameServer.TowerInfo = 100;                                                  // floors 1-100 cleared, no score
        LogInToTheMap();
        Tap("Flag.LevelInfiniteTower OnClick", "wait 1", "MissionDetailsCity(Clone) OnStart", "wait 5", "InfiniteTowerStart(Clone) OnStartClick", "wait 4");
        Assert.Equal(101, InfinityTowerGameManager.currentFloor);
        Assert.Equal(2, InfoGameManager.current.enemySpawner.Spawned);             // the second preset's first two, at the last level
        Assert.All(UnitCollection.GeEnemies(), e => Assert.Equal(100, e.level));
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void AFloorsMinuteRunningOutFellsTheHeroAndARevivePaysBackHalfOfIt()
    {
        LogInToTheMap();
        SceneLoader.LoadScene(SpecialLocations.SCENE_TOWER);
        Tap("wait 3", "InfiniteTowerStart(Clone) OnStartClick", "wait 1", "wait 3.5");
        InfinityTowerGameManager.timePassed = 59;
        Tap("wait 4");
        Assert.True(Hero.Unit.IsDead);
        Assert.Contains("Revive to win back half a minute", Tap("screen"));
        Tap("FightReviveUI(Clone) ReviveParty", "wait 1");
        Assert.Equal(1, GameServer.ReviveCount);
        Assert.InRange(InfinityTowerGameManager.timePassed, 29f, 32f);
    }

    [Fact]
    public void TheGeneratedDungeonIsOneMazeWithDoorsAndItsRevivesWaitForTheServer()
    {
        LogInToTheMap();
        SceneLoader.LoadScene(SpecialLocations.SCENE_DUNGEON_SWAMP);
        Host.Wait(3);
        DungeonLevelGenerator generator = DungeonLevelGenerator.Active;
        var reached = new HashSet<DungeonCrossroad> { GameObject.Find("Crossroad 0x0").GetComponent<DungeonCrossroad>() };
        var queue = new Queue<DungeonCrossroad>(reached);
        while (queue.Count > 0)
        {
            DungeonCrossroad crossroad = queue.Dequeue();
            foreach (DungeonRoad road in crossroad.roads)
            {
                Assert.NotNull(road.door);
                DungeonCrossroad next = road.GetConnectedCrossroad(crossroad);
                if (road.State == RoadState.Open && reached.Add(next)) queue.Enqueue(next);
            }
        }
        Assert.All(generator.crossroads, c => Assert.True(c == null || reached.Contains(c)));   // no room cut off is left
        Assert.Contains(reached, c => Vector3.Distance(c.transform.position, generator.startPoint) < 5);   // the entrance

        InfoGameManager.current.ReviveParty();
        Assert.Equal(0, InfoGameManager.current.LevelProgress.ReviveCount);
        Host.Wait(1);
        Assert.Equal(new[] { 1, 1 }, new[] { GameServer.ReviveCount, (int)InfoGameManager.current.LevelProgress.ReviveCount });
    }

    [Fact]
    public void DungeonsCloseLongerEachLevelAndTowerFloorsPayMore()
    {
        LogInAsNewPlayer();                                                          // the dungeons' constants
        Assert.Equal(600, DungeonLevelHelper.TimeNextStart(2, DungeonType.Desert));
        Assert.Equal(240 * 60, DungeonLevelHelper.TimeNextStart(9, DungeonType.Desert));
        Assert.Equal(20, DungeonLevelHelper.GetTeethDrop(DungeonType.Desert, 15).Teeth);      // at most 20
        Assert.Equal(5, DungeonLevelHelper.GetRestartPrice(CustomDate.Now + 3600).Crystal);
        DungeonProgress[] progress = DungeonLevelHelper.GetDungeonInfo(DungeonLevelHelper.DungeonInfoToBytes(new object[] { 3, 1000, 1, 0 }));
        Assert.Equal(new[] { 3, 1000, 1 }, new[] { progress[0].LevelNumber, progress[0].NextStartTime, progress[1].LevelNumber });

        Funds funds;
        int score;
        FinishTowerLevelHelper.GetReward(4, 5, out funds, out score, true);           // floor 5 pays double
        Assert.Equal((int)((70 + 150) * 1.2f), funds.Gold);
        Assert.Equal((int)((160 + 360) * 1.2f), score);
    }
}
