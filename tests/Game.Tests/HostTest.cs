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
        Host.PersistentDataPathOverride = dataDir;
        Program.RegisterScenes();
    }

    // the player's taps, as `dotnet run` reads them; returns what the commands printed
    protected string Tap(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines)
            Host.Execute(line, output);
        return output.ToString();
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
