using System;
using System.Collections.Generic;
using Assets.Common.Helpers;
using Common.Helpers;
using Common.Models.StorageModels;
using Common.Types;
using Common.Utils;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// A9: the online castle (floors and the elevator), its raid lobbies and the raids.
public class RaidTests : HostTest
{
    // a returning player whose leader (the swordsman) has that experience; 1000 is level 4: enough for a boss raid (average level above 2)
    void EnterCastle(int exp = 1000)
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = exp;
        LogInAsNewPlayer();
        SceneLoader.LoadScene("Castle");
        Host.Wait(6);
    }

    string HeroName { get { return "\"" + Hero.instance.name + "\""; } }

    [Fact]
    public void TheCastleElevatorTakesTheHeroToTheChosenFloor()
    {
        EnterCastle();
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.Equal("CastleFloor1", PhotonNetwork.room.name); // the recommended floor

        Tap("ElevatorTrigger OnTriggerEnter " + HeroName, "wait 2", "levelInput OnInput 3", "ChooseLevel(Clone) OnSubmit", "wait 8");

        Assert.Equal(3, Elevator.CurrentFloor);
        Assert.Equal("CastleFloor3", PhotonNetwork.room.name);
        Assert.NotNull(Hero.instance);
        Assert.False(Elevator.changingLevel);
    }

    [Fact]
    public void StepingOnTheBossRaidTeleportTakesThePlayerIntoTheBossRaid()
    {
        EnterCastle();

        Tap("BossRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10");

        // level 4: the rhino is the only boss for the level; it lives in the swamp
        Assert.Equal(RaidMobType.RhinoBoss, BossRaidGameManager.BossType);
        Assert.Equal("BossRaid.Swamp", Host.CurrentScene);
        Assert.StartsWith("BossArena" + Elevator.CurrentFloor + "_", PhotonNetwork.room.name); // the lead player makes the raid's room
        Assert.NotNull(Hero.instance);
        Assert.DoesNotContain("Mob mask can't be empty", Log.ToString());
    }

    [Theory]
    [InlineData("DragonRaidLobby", "SyncArena", "Dragon")]
    [InlineData("NazgulRaidLobby", "BrokenCastle", "Nazgul")]
    public void TheDragonAndNazgulTeleportsStartTheirRaids(string lobby, string scene, string room)
    {
        EnterCastle();

        Tap(lobby + "/1 OnTriggerEnter " + HeroName, "wait 10");

        Assert.Equal(scene, Host.CurrentScene);
        Assert.StartsWith(room + Elevator.CurrentFloor + "_", PhotonNetwork.room.name);
    }

    // Job 18: the dragon's death, counted in the room (KilledBoss), opens the way out; a level 20 raid pays once
    [Fact]
    public void TheDragonsDeathEndsItsRaidWithFinishRaidAndItsReward()
    {
        EnterCastle(80000);
        Tap("DragonRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10");
        CustomNetwork.SetRoom("KilledBoss", (byte)1);
        Tap("wait 2", "BaseTeleport(Clone) OnTriggerEnter " + HeroName, "wait 3");
        Assert.Contains("FinishRaidRequest - [135]=1; [182]=20;", Log.ToString());
        Tap("FightResultUI(Clone) FinishLevel", "wait 8");
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.Equal(new Funds(1500, 21, 20), AccountState.UserInfo.Funds);
        Assert.Equal(AccountState.UserInfo.Funds, GameServer.AccountFunds);
        Assert.Equal(5, GameServer.AccountReputation);
    }

    // Job 19: a level 12 leader with the gold passes the gate; the tower's two floors are fought to FinishRaid
    [Fact]
    public void TheDarkTowerGateLetsAHeroInWhoseFloorsEndWithFinishRaid()
    {
        GameServer.AccountFunds = new Funds(2000, 0, 0);
        EnterCastle(20000);
        Tap("RaidEntrancesDarkTower OnTriggerEnter " + HeroName, "wait 1", "confirmButton OnClick");
        Assert.Equal("Open", Gate.ActiveStateName);

        Tap("DarkTowerRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10");
        Assert.Equal("DarkTowerRaid", Host.CurrentScene);
        for (int i = 0; i < 120 && GameObject.Find("FightResultUI(Clone)") == null; i++) Host.Wait(1);
        Assert.Equal(2, DarkTowerRaidGameManager.CurrentFloor);
        Assert.Contains("FinishRaidRequest - [135]=3; [182]=2;", Log.ToString());
        Tap("FightResultUI(Clone) FinishLevel", "wait 8");
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.Equal(2300, AccountState.UserInfo.Funds.Gold);                 // the floors pay 100 + 200, once
        Assert.Equal(2300, GameServer.AccountFunds.Gold);
    }

    HutongGames.PlayMaker.Fsm Gate { get { return GameObject.Find("RaidEntrancesDarkTower").GetComponent<PlayMakerFSM>().Fsm; } }

    [Theory]
    [InlineData(1000, 2000, "LevelRequired")]                                   // level 4: below 7
    [InlineData(20000, 500, "BuyGold")]                                         // less than 1000 gold
    public void TheDarkTowerGateStopsAHeroBelowLevel7OrWithoutTheGold(int exp, int gold, string state)
    {
        GameServer.AccountFunds = new Funds(gold, 0, 0);
        EnterCastle(exp);
        Tap("RaidEntrancesDarkTower OnTriggerEnter " + HeroName, "wait 1");
        Assert.Equal(state, Gate.ActiveStateName);
    }

    [Fact]
    public void TheBossForARaidFollowsTheAverageLevelAndTheMobsTheConstants()
    {
        var constants = new RaidBossConstStorageItem();
        constants.Init(new[] { "1", "0.8", "0.1", "2", "4", "30", "59777336575" });
        RaidMobType boss, all = (RaidMobType)constants.RaidMobsMask;
        byte bossLevel, mobLevel;
        RaidMobType[] mobs;

        RaidBossHelper.InitBossRaid(4, all, constants, out boss, out bossLevel, out mobs, out mobLevel);
        Assert.Equal(RaidMobType.RhinoBoss, boss);
        Assert.Equal(4, bossLevel);
        Assert.Equal(3, mobLevel);
        Assert.Equal(2, mobs.Length);
        Assert.All(mobs, m => Assert.False(m.IsBoss()));
        Assert.Equal(2, new HashSet<RaidMobType>(mobs).Count);

        RaidBossHelper.InitBossRaid(40, all, constants, out boss, out bossLevel, out mobs, out mobLevel);
        Assert.True(boss.IsBoss());
        Assert.Equal(2, mobs.Length);
        Assert.Equal(40, bossLevel);
        Assert.Equal(32, mobLevel);

    }

    [Fact]
    public void ABossRaidIsFoughtInTheSceneOfItsBossLocation()
    {
        Assert.Equal("BossRaid.Forest", EnumExtention.GetBossSeceneName(RaidMobType.OgreBoss));
        Assert.Equal("BossRaid.Desert", EnumExtention.GetBossSeceneName(RaidMobType.ScorpionBoss));
        Assert.Equal("BossRaid.Swamp", EnumExtention.GetBossSeceneName(RaidMobType.RhinoBoss));
        Assert.Equal("BossRaid.Winter", EnumExtention.GetBossSeceneName(RaidMobType.DemonBoss));
        Assert.Equal(LocationType.Swamp, Ext.GetLocation(RaidMobType.ArchmageBoss));
        Assert.Null(Ext.GetLocation(RaidMobType.Wolf));
    }

    [Fact]
    public void RaidRewardsGrowWithTheBossLevel()
    {
        Assert.Equal(new Funds(0, 0, 1), FinishRaidHelper.GetFunds(RaidType.Boss, 4));
        Assert.Equal(new Funds(0, 0, 4), FinishRaidHelper.GetFunds(RaidType.Boss, 25));
        Assert.Equal(new Funds(45, 0, 1), FinishRaidHelper.GetFunds(RaidType.Nazgul, 4));
        Assert.Equal(new Funds(500, 1, 10), FinishRaidHelper.GetFunds(RaidType.Dragon, 10));
        Assert.Equal(1, FinishRaidHelper.GetReputation(RaidType.Boss, 4));
        Assert.Equal(3, FinishRaidHelper.GetReputation(RaidType.Boss, 25));
        Assert.Equal(0, FinishRaidHelper.GetExperience(RaidType.Dark, 10, 10, null));
    }
}
