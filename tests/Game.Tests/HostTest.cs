using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game the way the program does (the scene table, then the host), with its saved data in a
// folder of its own, and captures what the game logs.
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Console.SetOut(Log);
        Host.Reset();
        PhotonNetwork.ResetStandIn();
        GameServer.Reset();
        AccountState.ClearHeroes();   // a new process starts with none
        AccountState.CountKillMob = AccountState.CountKillBoss = 0;   // ... and has killed nothing (the kill achievements)
        PromotionManager.ClearAllPromotions(); AccountState.NeedShowActivePromotions = false;   // ... and without generated promotions
        AccountState.newLevelFinish = AccountState.singlePlayerFinished = false;   // ... and has finished no mission
        AccountState.LastMissionFightResult = FightResult.None;
        PopUpController.ClosePopUp(true);   // ... and with no popup open (a test may end on one, e.g. the fight result)
        typeof(Hero).GetNestedType("DoubleClickRecognission", System.Reflection.BindingFlags.NonPublic).GetMethod("Reset").Invoke(null, null);   // ... and no tap yet (the host's clock restarts at 0: a last tap kept would make the next test's taps double taps)
        UnityEngine.Random.seed = 1;   // the same chances on every run
        SeedGameRandom(3);   // ... the game's own too (CustomRandom: a raid's boss and mobs)
        Host.PersistentDataPathOverride = dataDir;
        Program.RegisterScenes();
    }

    protected static void SeedGameRandom(int seed)
    {
        var impl = typeof(System.Random).GetField("_impl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        impl.SetValue(typeof(Obravel.Common.CustomRandom).GetField("random", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null), impl.GetValue(new System.Random(seed)));
    }

    // the player's taps, as `dotnet run` reads them; returns what the commands printed
    protected string Tap(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines)
            Host.Execute(line, output);
        return output.ToString();
    }

    // A new player on this machine: the tutorials done (the first fight's and the village's), a guest login, a party name and a leader (the main menu's main screen)
    protected void LogInAsNewPlayer(string party = "Heroes1", string leader = "SwordsMan")
    {
        AccountState.Progress.Tutorial = true;
        AccountState.Progress.HomeTutorialArrivalDialog = AccountState.Progress.HomeTutorialPurchase = AccountState.Progress.HomeTutorialInventory = AccountState.Progress.HomeTutorialTeleport = true;   // and the village's
        Host.LoadScene("Intro");
        Host.Wait(8);
        Tap("LoginSection OnLoginDeviceClick", "wait 3", "heroNameInput OnInput " + party, "EnterNameSection OnCreateClick", "wait 3",
            "SelectHeroSection OnPickHero " + leader, "SelectHeroSection OnConfirmClick", "wait 2");
    }

    // ... and on into the village
    protected void EnterVillage()
    {
        LogInAsNewPlayer();
        Tap("ChooseHeroMenu OnPlayClick", "wait 5");
    }

    // the next start of the game on this device: a new process (the server stand-in's too) with the same saved data
    protected void Restart()
    {
        Host.Reset();
        PhotonNetwork.ResetStandIn();
        GameServer.Reset();
        AccountState.ClearHeroes();
        Host.LoadScene("Intro");
        Host.Wait(10);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
