using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Common.Helpers;
using Common.Helpers;
using Common.Models.StorageModels;
using Common.Types;
using Common.Utils;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The online castle (floors and the elevator), its raid lobbies and the raids.
public class RaidTests : HostTest
{
    // a returning player whose leader (the swordsman) has that experience; 1000 is level 4: enough for a boss raid (average level above 2);
    // with potions, he first buys them at the village's alchemist (after the daily bonus: one potion more)
    void EnterCastle(int exp = 1000, int potions = 0)
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = exp;
        LogInAsNewPlayer();
        if (potions > 0)
            Tap("ChooseHeroMenu OnPlayClick", "wait 5", "DailyBonus(Clone) ClaimReward", "wait 3", "DailyBonus(Clone) ClaimReward", "wait 1",
                "click ScrollTrader", "wait 10", "NPCScreen(Clone) EnterScreen", "wait 2");
        for (int i = 0; i < potions; i++) Tap("ShopSlot(Clone) OnClick", "wait 1", "confirmButton OnClick", "wait 2");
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

        Tap("click ElevatorTrigger", "wait 4", "levelInput OnInput 3", "ChooseLevel(Clone) OnSubmit", "wait 8");   // the hero walks into the elevator

        Assert.Equal(3, Elevator.CurrentFloor);
        Assert.Equal("CastleFloor3", PhotonNetwork.room.name);
        Assert.NotNull(Hero.instance);
        Assert.False(Elevator.changingLevel);
    }

    // The lobby's teleport takes the player into the raid of a boss for his level, the one the game's seeded chances pick
    // (level 4 or 7: the rhino, in the swamp; level 40, the top of the level table: the demon, in the winter); the boss and its mobs,
    // fought with taps and potions, fall and the way out ends the raid won with its loot; a hero who only waits falls, and the raid
    // ends lost; each goes back to the Castle
    [Theory]
    [InlineData(9, true, 5000, 7, RaidMobType.RhinoBoss, 3)]
    [InlineData(0, false, 1000, 4, RaidMobType.RhinoBoss, 3)]
    [InlineData(0, false, 572000, 40, RaidMobType.DemonBoss, 6)]
    public void StepingOnTheBossRaidTeleportTakesThePlayerIntoTheBossRaidFoughtToItsEnd(int potions, bool won, int exp, int level, RaidMobType bossType, int seed)
    {
        EnterCastle(exp, potions);   // a hero of a level-7 raid beats the rhino, one of a level-4 raid who only waits falls
        Funds funds = AccountState.UserInfo.Funds;
        SeedGameRandom(seed);
        Tap("BossRaidLobby/1 OnTriggerEnter " + HeroName, "wait 20");
        Assert.Equal(bossType, BossRaidGameManager.BossType);
        Assert.Equal(EnumExtention.GetBossSeceneName(BossRaidGameManager.BossType), Host.CurrentScene);
        Assert.StartsWith("BossArena" + Elevator.CurrentFloor + "_", PhotonNetwork.room.name); // the lead player makes the raid's room
        Assert.DoesNotContain("Mob mask can't be empty", Log.ToString());

        UnityEngine.Random.InitState(5);
        BaseUnit boss = GameObject.Find(BossRaidGameManager.BossType + "(Clone)").GetComponent<BaseUnit>();
        if (won) Fight(boss, 300);
        for (int i = 0; i < 200 && !boss.IsDead && !Hero.Unit.IsDead; i++) Host.Wait(1);
        Assert.Equal(won, boss.IsDead);
        Assert.Matches(bossType + @"\(Clone\), animation start: attack[A-Z]", Log.ToString());   // at the hero too, its specials go before its plain attack (attack1..3)
        Tap("wait 5", "exitButton OnClick", "wait 2", "BaseTeleport(Clone) OnTriggerEnter " + HeroName, "wait 3");   // the tip a second bag brings (it pauses the game), the way out once risen
        Assert.Matches(@"FinishRaidRequest - \[135\]=2; \[182\]=" + level + @"; \[72\]=\d+; \[168\]=" + won + ";", Log.ToString());   // the raid of the hero's level, its mobs killed as they came
        Tap(won ? "FightResultUI(Clone) FinishLevel" : "FightDefeatUI(Clone) FinishLevel", "wait 1", "exitButton OnClick", "wait 8");
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.Equal(won, AccountState.UserInfo.Funds != funds);                         // the won raid's reward
        Assert.Equal(AccountState.UserInfo.Funds, GameServer.AccountFunds);
    }

    // a party no boss is for (below level 3) finds no spot at the boss raid's lobby; at a boss's level (the cheat's 7) it steps on it into the raid
    [Fact]
    public void TheBossRaidLobbyKeepsAPartyNoBossIsForOffItsSpot()
    {
        EnterCastle(100);
        Assert.Contains("no active object named 'BossRaidLobby/1'", Tap("BossRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10"));
        Assert.Equal("Castle", Host.CurrentScene);
        Tap("pauseButton OnClick", "wait 1", "MainUI(Clone) Cheat5", "confirmButton OnClick", "wait 5", "closePopupButton OnClick", "wait 1", "BossRaidLobby/1 OnTriggerEnter " + HeroName, "wait 20");
        Assert.Equal("BossRaid.Swamp", Host.CurrentScene);
        Assert.DoesNotContain("Exception", Log.ToString());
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

    // The party in its lair wakes the dragon, whose attacks hit by their areas; the hero, tapping it and drinking
    // potions, kills it; the way out ends the raid with FinishRaid; a level 20 raid pays once
    [Fact]
    public void ThePartyKillsTheDragonAndItsRaidEndsWithFinishRaidAndItsReward()
    {
        BaseUnit dragon = EnterDragonLair(9);                                           // 6 + the daily bonus's 1 + 9 bought
        Assert.Equal(16, GameServer.AccountHealthPotions);
        Fight(dragon, 300);
        Assert.True(dragon.IsDead);
        Assert.True(AccountState.UserInfo.HealthPotions < 16);                          // its attacks reached the hero
        Assert.Equal((int)AccountState.UserInfo.HealthPotions, GameServer.AccountHealthPotions);
        Tap("wait 2", "BaseTeleport(Clone) OnTriggerEnter " + HeroName, "wait 3");
        Assert.Contains("FinishRaidRequest - [135]=1; [182]=20; [72]=0; [168]=True;", Log.ToString());
        Tap("FightResultUI(Clone) FinishLevel", "wait 8");
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.Equal(new Funds(3050, 21, 20), AccountState.UserInfo.Funds);            // 2500 - 9 potions + 1000
        Assert.Equal(AccountState.UserInfo.Funds, GameServer.AccountFunds);
        Assert.Equal(5, GameServer.AccountReputation);
    }

    // the loss path: a hero alone without potions falls to the dragon, tapped on and on (a tap at it while he stands at it lands on
    // his own body: he stays on the floor); the defeat reports the lost raid and leads back to the Castle
    [Fact]
    public void ARaidLostToTheDragonEndsWithFinishRaidAndGoesBackToTheCastle()
    {
        BaseUnit dragon = EnterDragonLair();
        Funds funds = AccountState.UserInfo.Funds;
        for (int i = 0; i < 120 && !Hero.Unit.IsDead; i++) Tap("click network_boss_dragon(Clone)", "wait 1");
        Assert.Equal(0f, Hero.Position.y, 3);
        Tap("wait 3");
        Assert.False(dragon.IsDead);
        Assert.Contains("FinishRaidRequest - [135]=1; [182]=20; [72]=0; [168]=False;", Log.ToString());
        Tap("FightDefeatUI(Clone) FinishLevel", "wait 1", "exitButton OnClick", "wait 8");   // the how-to-win scroll, then the way back
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.Equal(funds, AccountState.UserInfo.Funds);                                    // no reward
        Assert.Equal(0, GameServer.AccountReputation);
    }

    BaseUnit EnterDragonLair(int potions = 0)
    {
        EnterCastle(80000, potions);
        Tap("DragonRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10", "NetworkAreaTrigger OnTriggerEnter " + HeroName, "wait 5");
        UnityEngine.Random.InitState(5);
        return GameObject.Find("network_boss_dragon(Clone)").GetComponent<BaseUnit>();
    }

    // the player's part: tap the enemy when the hero is not at it (a tap at the flown dragon, off the screen, does nothing), else his
    // ability; a potion when the hero is low
    void Fight(BaseUnit enemy, int seconds)
    {
        for (int i = 0; i < seconds && !enemy.IsDead && !Hero.Unit.IsDead; i++)
        {
            if (!Hero.Unit.HasTarget() || Vector3.Distance(enemy.transform.position, Hero.Position) > 3)
                Tap("click " + enemy.name);
            else Tap("specialButtonPrefab(Clone) OnClick");                                  // at it: the ability when it is ready
            if (Hero.Unit.HpPercent < 0.6f) Tap("heathButtonCooldown OnClick");
            Host.Wait(1);
        }
    }

    // In the broken castle Diablo speaks, then sends the three Nazguls, whose attacks are their own (an explosion,
    // a blow around, shots and teleports); the hero kills them, and the way out ends the raid with FinishRaid and its reward
    [Fact]
    public void ThePartyKillsTheThreeNazgulsAndTheirRaidEndsWithFinishRaid()
    {
        GameServer.AccountHealthPotions = 20;
        EnterCastle(80000);
        Funds funds = AccountState.UserInfo.Funds;
        Tap("NazgulRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10", "NetworkAreaTrigger OnTriggerEnter " + HeroName, "wait 20");
        UnityEngine.Random.InitState(5);
        foreach (string nazgul in new[] { "SlimNazgulBoss", "FatNazgulBoss", "MageNazgulBoss" })
        {
            BaseUnit unit = GameObject.Find(nazgul + "(Clone)").GetComponent<BaseUnit>();
            Fight(unit, 200);
            Assert.True(unit.IsDead);
        }
        Tap("wait 1", "exitButton OnClick", "wait 2", "BaseTeleport(Clone) OnTriggerEnter " + HeroName, "wait 3");   // the tip the first bag brings, then the way out
        Assert.Contains("FinishRaidRequest - [135]=0; [182]=20; [72]=0; [168]=True;", Log.ToString());
        Tap("FightResultUI(Clone) FinishLevel", "wait 8");
        Assert.Equal("Castle", Host.CurrentScene);
        Assert.True(AccountState.UserInfo.Funds.Gold > funds.Gold);
        Assert.Equal(AccountState.UserInfo.Funds, GameServer.AccountFunds);
    }

    // Each network boss picks its next attack by phase. The dragon: its rage's end brings its debuff, before all else; its roar
    // comes off cooldown; each fifth of its health lost sends it flying, once; else its melee attacks need a hero in reach.
    // The Nazguls: the fat one explodes only off cooldown; the mage shoots the nearest hero off cooldown.
    [Fact]
    public void EachNetworkBossChoosesItsAttackByPhase()
    {
        BaseEnemy dragon = (BaseEnemy)EnterDragonLair();                                 // the hero waits at the lair's entrance
        List<SpecialID> picks = Picks(dragon, 40);
        Assert.Contains(SpecialID.SpecialRange1, picks);
        Assert.DoesNotContain(SpecialID.SpecialMelee1, picks);
        Assert.DoesNotContain(SpecialID.SpecialMelee2, picks);
        dragon.Hp = dragon.BaseStats.hp * 0.7f;
        Assert.Equal(SpecialID.FlightPhase, Pick(dragon));
        Assert.DoesNotContain(SpecialID.FlightPhase, Picks(dragon, 40));
        Hero.Unit.transform.position = dragon.transform.position;
        Assert.Contains(SpecialID.SpecialMelee1, Picks(dragon, 40));
        dragon.GetSpecialById(SpecialID.SpecialHurtAll).cooldown = 0;
        dragon.Hp = dragon.BaseStats.hp * 0.5f;
        Assert.Equal(SpecialID.SpecialHurtAll, Pick(dragon));
        ((NetworkDragonBoss)dragon).rageTime = 0.01f;
        Assert.Equal(SpecialID.SpecialKillDebuff, Pick(dragon));

        SceneLoader.LoadScene("Castle");                                                // on to the Nazguls
        Tap("wait 6", "NazgulRaidLobby/1 OnTriggerEnter " + HeroName, "wait 10", "NetworkAreaTrigger OnTriggerEnter " + HeroName, "wait 20");
        BaseEnemy fat = GameObject.Find("FatNazgulBoss(Clone)").GetComponent<BaseEnemy>(), mage = GameObject.Find("MageNazgulBoss(Clone)").GetComponent<BaseEnemy>();
        Assert.Equal(SpecialID.None, Pick(fat));
        fat.GetSpecialById(SpecialID.ExplosionSpecial).cooldown = -1;
        Assert.Equal(SpecialID.ExplosionSpecial, Pick(fat));
        mage.GetSpecialById(SpecialID.ShootSpecial).cooldown = -1;
        Assert.Equal(SpecialID.ShootSpecial, Pick(mage));
        Assert.Equal(Hero.Unit, mage.TargetEnemy);
    }

    static SpecialID Pick(BaseEnemy boss)
    {
        object[] args = { boss is NetworkDragonBoss ? (object)0L : 0 };
        Special special = (Special)boss.GetType().GetMethod("ChooseSpecial", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(boss, args);
        return special == null ? SpecialID.None : special.Id;
    }

    static List<SpecialID> Picks(BaseEnemy boss, int count)
    {
        List<SpecialID> picks = new List<SpecialID>();
        for (int i = 0; i < count; i++) picks.Add(Pick(boss));
        return picks;
    }

    // A level 4 leader with the gold is stopped at the gate until the cheat makes him level 9 in the same scene; then the
    // gate opens (its info alert, the gate master's good luck) onto the lobby; the tower's two floors are fought to FinishRaid
    [Fact]
    public void TheDarkTowerGateLetsAHeroInWhoseFloorsEndWithFinishRaid()
    {
        GameServer.AccountFunds = new Funds(2000, 0, 0);
        EnterCastle();
        Tap("RaidEntrancesDarkTower OnTriggerEnter " + HeroName, "wait 1", "confirmButton OnClick", "pauseButton OnClick", "wait 1", "MainUI(Clone) Cheat5", "confirmButton OnClick", "wait 5", "closePopupButton OnClick", "wait 1");   // the level-up's promotion (level 9) closed
        Tap("RaidEntrancesDarkTower OnTriggerEnter " + HeroName, "wait 1");
        Assert.Contains("header: The Dark Tower", Tap("screen"));
        Tap("confirmButton OnClick", "wait 10");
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

    // a floor's minute runs out with its skeletons alive: they are gone, and no wave nor floor follows
    [Fact]
    public void ADarkTowerFloorThatTimesOutSpawnsNoMore()
    {
        GameServer.AccountFunds = new Funds(2000, 0, 0);
        EnterCastle(7800);                                                     // level 9
        Tap("RaidEntrancesDarkTower OnTriggerEnter " + HeroName, "wait 1", "confirmButton OnClick", "wait 10", "DarkTowerRaidLobby/1 OnTriggerEnter " + HeroName, "wait 16");
        Assert.Equal(2, UnitCollection.GeEnemies().Count);
        DarkTowerSpawner spawner = InfoGameManager.current.GetComponent<DarkTowerSpawner>();
        typeof(DarkTowerSpawner).GetField("fullTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawner, 59f);
        Tap("wait 2");
        Assert.Null(GameObject.Find("Skeleton(Clone)"));
        Tap("wait 10");
        Assert.Null(GameObject.Find("Skeleton(Clone)"));
        Assert.Equal(1, DarkTowerRaidGameManager.CurrentFloor);
    }

    HutongGames.PlayMaker.Fsm Gate { get { return GameObject.Find("RaidEntrancesDarkTower").GetComponent<PlayMakerFSM>().Fsm; } }

    // the gate master's alert, once the hero is led to him; its button lets the hero step in again; the lobby stays out of reach
    [Theory]
    [InlineData(1000, 2000, "LevelRequired", "Level too low", "confirmButton")]              // level 4: below 7
    [InlineData(20000, 500, "BuyGold", "Not enough resources", "rejectButton")]             // less than 1000 gold: no gold bought
    public void TheDarkTowerGateStopsAHeroBelowLevel7OrWithoutTheGold(int exp, int gold, string state, string alert, string button)
    {
        GameServer.AccountFunds = new Funds(gold, 0, 0);
        EnterCastle(exp);
        Tap("RaidEntrancesDarkTower OnTriggerEnter " + HeroName, "wait 8");
        Assert.Equal(state, Gate.ActiveStateName);
        Assert.Contains("header: " + alert, Tap("screen"));
        Tap(button + " OnClick", "wait 1");
        Assert.Equal("Idle", Gate.ActiveStateName);
        Assert.Null(GameObject.Find("DarkTowerRaidLobby"));
    }

    // the hero the gate sent to its master walks from there to the elevator: the gate, behind him, does not stop him again
    [Theory]
    [InlineData(1000, 2000, "confirmButton")]
    [InlineData(20000, 500, "rejectButton")]
    public void AHeroTheGateSentToItsMasterWalksOffWithoutCrossingTheGate(int exp, int gold, string button)
    {
        GameServer.AccountFunds = new Funds(gold, 0, 0);
        EnterCastle(exp);
        Tap("click RaidEntrancesDarkTower", "wait 8", button + " OnClick", "wait 1", "click ElevatorTrigger", "wait 8");
        Assert.Equal("Idle", Gate.ActiveStateName);
        Assert.NotNull(GameObject.Find("ChooseLevel(Clone)"));   // the elevator's floors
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
