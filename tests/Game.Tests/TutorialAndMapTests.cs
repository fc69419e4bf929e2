using Common.Types;
using UnityEngine;
using Xunit;

// The first-run tutorial (Intro -> Tutorial -> MainMenu) and the world map's mission choice (a flag, its popup, the mission).
public class TutorialAndMapTests : HostTest
{
    [Fact]
    public void FirstStartPlaysTheTutorialAndReachesMainMenu()
    {
        Host.LoadScene("Intro");
        for (int i = 0; i < 60 && GameObject.Find("heathButtonCooldown") == null; i++) Tap("wait 1");   // until the potion's button shows
        Tap("heathButtonCooldown OnClick", "wait 1");                    // the wounded hero drinks the tutorial's potion, offline
        Assert.Equal(0, (int)AccountState.UserInfo.HealthPotions);
        Assert.True(Hero.Unit.IsFullHP);
        Host.Wait(74);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(AccountState.Progress.Tutorial);
        Assert.Contains("[Dialog] 0: Rise, heroes. Your journey has only begun.", Log.ToString());    // every step of the graph ran, the last dialog too
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void MapFlagOpensTheMissionPopupWhoseStartLoadsTheMission()
    {
        EnterVillage();
        AccountState.Progress.ForestTutorial = false;        // a new party (the process's progress outlives a test)
        Tap("Teleport OnClick", "wait 3");                   // the village's way out
        Assert.Equal("MapScene", Application.loadedLevelName);
        Tap("LevelForest1 OnClick", "wait 1");
        Assert.Contains("titleLabel: Forest Edge", Tap("screen"));
        Tap("MissionDetails(Clone) OnStart", "wait 3");
        Assert.Equal("LevelForest1", Application.loadedLevelName);
        Assert.False(AccountState.EnabledSoloMode);
        Assert.False(UIManager.TheMainUI.abilitiesBlock.activeSelf);      // the first mission's tutorial: the arena master shows them
        Tap("TutorialTrigger OnTriggerEnter \"" + Hero.instance.name + "\"", "wait 40");
        Assert.True(UIManager.TheMainUI.abilitiesBlock.activeSelf);
        Assert.Null(GameObject.Find("ArenaMaster"));                       // gone when the dialog is over
    }

    [Fact]
    public void LockedMissionAndCastleRefuse()
    {
        LogInAsNewPlayer();
        Host.LoadScene("MapScene");
        Host.Wait(2);
        Tap("FightingArena OnClick", "wait 1");             // Forest3: two missions ahead of a new player
        Assert.Null(GameObject.Find("MissionDetails(Clone)"));
        Tap("Flag.Castle OnClick", "wait 1", "MissionDetailsCity(Clone) OnStart", "wait 2");   // the castle opens after mission 3
        Assert.Equal("MapScene", Application.loadedLevelName);
        Assert.Contains("Finish Forest Road to open the castle.", Tap("screen"));
        Tap("key Escape", "key Escape");                     // the alert, then the castle's popup
        Assert.False(PopUpController.IsAnyPopupActive());
    }

    // the pause menu's debug cheat on the map, where no hero stands: the HUD's level rises and nothing throws
    [Fact]
    public void TheCheatOnTheMapRaisesTheLevel()
    {
        LogInAsNewPlayer();
        Host.LoadScene("MapScene");
        Host.Wait(2);
        GameServerStandIn.GameServer.AccountLevelProgress = 3;              // four missions done
        Tap("pauseButton OnClick", "wait 1", "MainUI(Clone) Cheat1", "confirmButton OnClick", "wait 3");
        Assert.Contains("levelLabel: 2", Tap("screen"));
        Assert.Equal(3, GameServerStandIn.GameServer.AccountLevelProgress);   // kept: the cheat sends -1 for them
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void SpecialLocationsNameTheScenesAndPlaces()
    {
        Assert.Equal("LevelForest1", SpecialLocations.LevelNameByProgressType(LevelProgressType.Forest1));
        Assert.Equal("BossArena", SpecialLocations.LevelNameByProgressType(LevelProgressType.Forest2));
        Assert.Equal("BossArena2", SpecialLocations.LevelNameByProgressType(LevelProgressType.Forest7));
        Assert.Equal("LevelDesert1", SpecialLocations.LevelNameByProgressType(LevelProgressType.Desert1));
        Assert.Equal(LevelProgressType.Tower, SpecialLocations.ConfigForScene("LevelInfiniteTower").Type);
        Assert.Equal(15, SpecialLocations.ConfigForScene("LevelDungeon2").RequiredLevel);
        Assert.Null(SpecialLocations.ConfigForScene("LevelForest1"));
        Assert.True(SpecialLocations.IsRaid("BossRaid.Winter"));
        Assert.False(SpecialLocations.IsRaid("Castle"));
    }

    [Fact]
    public void EnemyLevelsFollowTheHeroLevelAndTheMissionsDelta()
    {
        LogInAsNewPlayer();                                  // a level 1 hero and the server's game data
        var forest1 = new MissionDetails { levelNumber = (int)LevelProgressType.Forest1 };
        var forest2 = new MissionDetails { levelNumber = (int)LevelProgressType.Forest2 };
        Assert.Equal(1, forest1.GetLevel(MobType.Skeleton)); // delta 0
        Assert.Equal(2, forest2.GetLevel(MobType.Skeleton)); // delta +1
        Assert.Equal(4, forest2.GetLevel(MobType.Ogre));     // 1 + 2, raised to the mission's minimum 4
        Assert.Equal(1, forest1.GetLevel(MobType.Ogre));     // not met there: the hero's level
    }

    [Fact]
    public void FlagsOpenOneMissionPastTheLastFinished()
    {
        LogInAsNewPlayer();
        LevelFlag forest1 = Flag("LevelForest1", LevelProgressType.Forest1), forest2 = Flag("BossArena", LevelProgressType.Forest2);
        LevelFlag tower = Flag(SpecialLocations.SCENE_TOWER, null), home = Flag(SpecialLocations.SCENE_HOME, null);
        Assert.Equal(-1, (int)(short)AccountState.UserInfo.FinishedLevel);
        Assert.True(forest1.IsOpen);
        Assert.False(forest2.IsOpen);
        Assert.True(home.IsOpen);
        Assert.False(tower.IsOpen);                          // hero level 10
        AccountState.UserInfo.FinishedLevel = 0;
        Assert.True(forest2.IsOpen);
    }

    static LevelFlag Flag(string scene, LevelProgressType? mission)
    {
        LevelFlag flag = new GameObject(scene).AddComponent<LevelFlag>();
        flag.sceneName = scene;
        flag.missionDetails = mission.HasValue ? new MissionDetails { levelNumber = (int)mission.Value } : null;
        return flag;
    }
}
