using System.Linq;
using Common.Types;
using UnityEngine;
using Xunit;

// A mission opened from the world map: the fight of the hero, the party and the abilities; the
// spawners and the boss arena's waves; the victory, its loot and FinishLevel; defeat and revive.
public class FightTests : HostTest
{
    // a new player past the forest tutorial (the HUD shows the abilities) starts a mission from its flag
    void StartMission(string flag = "LevelForest1", string start = "OnStart")
    {
        LogInAsNewPlayer();
        AccountState.Progress.ForestTutorial = true;
        if (flag == "BossArena") { AccountState.UserInfo.FinishedLevel = 0; AccountState.UpdateExp(100); }   // the first one done, at level 2
        if (flag == "LevelSurvival3") { AccountState.UserInfo.FinishedLevel = 3; AccountState.UpdateExp(2500); }   // four done, at level 6
        Host.LoadScene("MapScene");
        Host.Wait(2);
        Random.InitState(5);                                              // the fight's chances (the loot)
        Tap(flag + " OnClick", "wait 1", "MissionDetails(Clone) " + start, "wait 0.3");
    }

    [Fact]
    public void HeroAndPartyFightTheSpawnedEnemiesWithAbilitiesAndPotions()
    {
        StartMission();
        Assert.IsType<SwordsMan>(Hero.Unit);
        Assert.Equal(new[] { HeroType.AxeMan, HeroType.Archer }, Hero.party.Select(b => b.heroView.Type));
        Assert.Equal(3, UnitCollection.GeEnemies().Count);
        float mana = Hero.Unit.Mana;
        Tap("specialButtonPrefab(Clone) OnClick", "wait 0.2");          // the swordsman's in-flames
        Assert.True(Hero.Unit.Mana < mana - 25);
        Assert.Contains("countdownLabel: 8", Tap("screen"));             // its cooldown
        Tap("click SkeletonEnemy(Clone)", "wait 10");                    // the hero runs to the enemy and fights
        Assert.True(UnitCollection.GeEnemies().All(e => e.IsDead));
        Assert.True(Hero.Unit.transform.position.x > 4);
        Assert.Contains(Hero.Characters, c => !c.unit.IsFullHP);
        Tap("heathButtonCooldown OnClick");                               // a health potion heals the party
        Assert.True(Hero.Characters.All(c => c.unit.IsFullHP));
        Assert.Equal(5, (int)AccountState.UserInfo.HealthPotions);
        int seen = Log.ToString().Length;
        Tap("click Ground", "click Ground", "wait 1");                    // a double tap: the party dodges, its marker shows
        Assert.DoesNotContain("Exception", Log.ToString().Substring(seen));
    }

    [Fact]
    public void BossArenaSendsBotWavesUntilItsBossFallsThenOpensTheTeleport()
    {
        StartMission("BossArena");
        BaseEnemy boss = (BaseEnemy)UnitCollection.GeEnemies().Single();
        Assert.Equal(MobType.OgreBoss, boss.mobType);
        PointSpawner bots = ((BossArenaGameManager)InfoGameManager.current).botsSpawner;
        Tap("wait 10");
        Assert.Equal(4, bots.Spawned);                                    // two waves of two
        boss.ApplyDamage(boss.Hp, Vector3.zero, 0, Hero.Unit);
        Tap("wait 2");
        Assert.False(InfoGameManager.current.LevelProgress.IsMisionEnded);   // the bots left fight on
        Tap("wait 10");                                                   // the party beats them; no wave after the boss fell
        Assert.Equal(5, InfoGameManager.current.LevelProgress.killedMobs.Values.Sum(n => n));
        Assert.NotNull(GameObject.Find("BaseTeleport(Clone)"));
    }

    [Fact]
    public void VictoryCountsTheLootSendsFinishLevelAndGoesOnToTheNextMission()
    {
        GameServerStandIn.GameServer.AccountHero(HeroType.SwordsMan).Exp = 90;   // near level 2
        StartMission();
        Tap("wait 14");                                                   // the party, with a new hero's abilities, beats the three; the experience and its level-up
        Assert.Contains(LootGenerator.all, l => l.name == "coinsGO(Clone)");
        Tap("click coinsGO(Clone)", "wait 2");                           // the hero walks into the coins
        Assert.Equal(5, (int)InfoGameManager.current.LevelProgress.LootedGold);
        Tap("click BaseTeleport(Clone)", "wait 6");                       // ... and into the teleport
        string screen = Tap("screen");
        Assert.Contains("Victory", screen);
        Assert.Contains("killsLabel: 3", screen);
        Assert.Contains("shareLabel: Share €1", screen);                    // the share bonus the server pays, in crystals
        Assert.Contains("FinishLevelResponse", Log.ToString());
        Assert.Equal(2505, AccountState.UserInfo.Funds.Gold);              // the looted gold, once
        Assert.Equal(0, (int)AccountState.UserInfo.FinishedLevel);
        Assert.True(AccountState.CurrentHero.Exp > 90);                  // the experience, on the account too
        Assert.Contains("heroLevel: 2", screen);                          // the HUD's level, after its level-up effect
        Assert.Equal(AccountState.CurrentHero.Exp, GameServerStandIn.GameServer.AccountHero(HeroType.SwordsMan).Exp);
        Assert.Equal(Common.Helpers.FinishLevelHelper.GetPartyExp(AccountState.CurrentHero.Exp - 90), GameServerStandIn.GameServer.AccountHero(HeroType.Archer).Exp);   // the party's share
        Tap("FightResultUI(Clone) NextFight", "wait 3");
        Assert.Equal("BossArena", Application.loadedLevelName);
    }

    // two levels from the pause menu's cheat, the second while the first's level-up still shows: the hero's unit takes each one's experience once, as the account does
    [Fact]
    public void ExperienceThatComesDuringALevelUpIsTakenOnce()
    {
        StartMission();
        Tap("pauseButton OnClick", "MainUI(Clone) Cheat5", "confirmButton OnClick", "wait 0.5", "pauseButton OnClick", "MainUI(Clone) Cheat5", "confirmButton OnClick", "wait 8");
        Assert.Equal(AccountState.CurrentHero.Exp, Hero.Unit.Exp);
    }

    // Abilities by level: the victory that takes the hero to level 5 opens his second ability, on the server (FinishLevel) as the
    // game's helper says and on the HUD, whose level-up shows its menu
    [Fact]
    public void TheLevelOfAnAbilityUnlocksItAndShowsItsMenu()
    {
        GameServerStandIn.GameServer.AccountHero(HeroType.SwordsMan).Exp = 1480;   // near level 5
        StartMission();
        string screen = Tap("wait 14", "screen");                         // the three beaten; the experience and its level-up
        Assert.Contains("heroLevel: 5", screen);
        Assert.Contains("titleLabel: New ability", screen);
        Assert.Contains("abilityName: Shield Bash", screen);
        Assert.Equal(1, Hero.Unit.specials.Single(s => s.type == AbilityType.Escape).level);
        Assert.Equal(1, AccountState.CurrentHero.GetSkillLevel((int)AbilityType.Escape));
        Tap("AbilityUnlock(Clone) OnCloseClick", "click BaseTeleport(Clone)", "wait 6");
        Assert.Equal(101, GameServerStandIn.GameServer.AccountHero(HeroType.SwordsMan).Skills);
    }

    // the fifth mission (LevelSurvival3, Survival3GameManager's arena) is won when its spawners have lost all: the teleport, FinishLevel, home
    [Fact]
    public void TheFifthMissionEndsWhenItsArenaIsClear()
    {
        StartMission("LevelSurvival3");
        Tap("click SkeletonEnemy(Clone)", "wait 30", "click BaseTeleport(Clone)", "wait 6");
        Assert.Contains("resultLabel: Victory", Tap("screen"));
        Assert.Contains("FinishLevelRequest - [177]=4;", Log.ToString());
        Assert.Equal(4, (int)AccountState.UserInfo.FinishedLevel);
        Tap("FightResultUI(Clone) FinishLevel", "wait 3");
        Assert.Equal("HomeScene", Application.loadedLevelName);
    }

    [Fact]
    public void FallenHeroIsRevivedForCrystalsPaidWithTheMissionsResult()
    {
        StartMission(start: "OnStartSolo");                              // heroic: the hero alone
        Hero.Unit.Hp = 5;                                                 // near death
        Tap("wait 3");
        string screen = Tap("screen");
        Assert.Contains("titleLabel: Your party has fallen", screen);
        Assert.Contains("reviveCost: 3", screen);
        Tap("FightReviveUI(Clone) ReviveParty", "wait 1");
        Assert.False(Hero.Unit.IsDead);
        Assert.Equal(1, (int)InfoGameManager.current.LevelProgress.ReviveCount);
        Assert.Equal("6", InfoGameManager.current.LevelProgress.GetReviveCostCrystalInfo());   // the next costs twice as much
        Assert.Equal(20, AccountState.UserInfo.Funds.Crystal);           // paid when the mission is finished
        Tap("wait 5", "click BaseTeleport(Clone)", "wait 6");
        Assert.Contains("[160]=1", Log.ToString());                       // FinishLevel's revive count
        Assert.Equal(17, AccountState.UserInfo.Funds.Crystal);
    }

    [Fact]
    public void DecliningTheReviveShowsDefeatReportsTheLossAndGoesHome()
    {
        StartMission(start: "OnStartSolo");
        Hero.Unit.Hp = 5;
        Tap("wait 3", "FightReviveUI(Clone) DeclineRevive", "wait 2");
        Assert.Contains("Defeat", Tap("screen"));
        Assert.Contains("[168]=False", Log.ToString());                   // FinishLevel: lost
        Assert.Equal(20, AccountState.UserInfo.Funds.Crystal);
        Tap("FightDefeatUI(Clone) FinishLevel", "wait 3");
        Assert.Equal("HomeScene", Application.loadedLevelName);
        Assert.Equal(-1, (int)(short)AccountState.UserInfo.FinishedLevel);
    }

    // the village's guide arrow is its own: the mission after it keeps the scene's, live
    [Fact]
    public void AMissionAfterTheVillageHasItsGuideArrow()
    {
        EnterVillage();
        AccountState.Progress.ForestTutorial = true;
        Tap("click Teleport", "wait 6", "LevelForest1 OnClick", "wait 1", "MissionDetails(Clone) OnStart", "wait 0.3");
        Assert.Equal("LevelForest1", Host.CurrentScene);
        Assert.True(PathShower.Instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void UnitsFindTheirEnemiesOnTheOtherSideOnly()
    {
        StartMission();
        BaseUnit skeleton = UnitCollection.GeEnemies()[0];
        Assert.Equal(UnitCollection.GeEnemies().OrderBy(u => u.name), UnitCollection.FindEnemiesInRange(Hero.Unit, 100).OrderBy(u => u.name));
        Assert.Equal(3, UnitCollection.FindEnemiesInRange(skeleton, 100).Count);                 // the leader and his party
        Assert.DoesNotContain(UnitCollection.FindEnemiesInRange(skeleton, 100), u => u is BaseEnemy);
    }

    [Fact]
    public void MissionExperienceCountsTheMobsAndItsBonusesAndMakesLevels()
    {
        LogInAsNewPlayer();                                               // the server's game data: mob stats, locations, hero levels
        var mobs = new LevelProgress.KilledMobsList { { new MobTypeLevel(MobType.Skeleton, 1), 3 } };
        Assert.Equal(15, mobs.GetFullExp(1, false, LevelProgressType.Forest1, false, false));     // 3 x 100 health x 0.05
        Assert.Equal(23, mobs.GetFullExp(1, true, LevelProgressType.Forest1, false, false));      // + half the first time
        Assert.Equal(30, mobs.GetFullExp(1, false, LevelProgressType.Forest1, true, false));      // a wisdom scroll doubles
        Assert.Equal(30, mobs.GetFullExp(1, true, LevelProgressType.Forest1, false, true));       // solo: + 30 %
        Assert.True(mobs.GetFullExp(3, false, LevelProgressType.Forest1, false, false) < 15);      // weaker mobs give less
        Assert.Equal(1, Common.Helpers.ExpHelper.Calc(99).level);
        Assert.Equal(2, Common.Helpers.ExpHelper.Calc(100).level);
        Assert.Equal(3, Common.Helpers.ExpHelper.Calc(350).level);
    }

    [Fact]
    public void RevivesDoubleInPriceAndAFreeOneCostsNothing()
    {
        var progress = new LevelProgress();
        progress.UseRevive(true);                                         // the rewarded video's
        Assert.Equal(0, (int)progress.PaidForRevive);
        progress.UseRevive(true);                                         // only one is free
        progress.UseRevive(false);
        Assert.Equal(3 + 6, (int)progress.PaidForRevive);
        Assert.Equal(12, progress.RevivePrice.Crystal);
        Assert.Equal(3, (int)progress.ReviveCount);
        Assert.Equal(Common.Helpers.ReviveHelper.GetSumFunds(2).Crystal, (int)progress.PaidForRevive);
    }
}
