// Stand-in for Photon Unity Networking 1.x (PUN classic): NetworkingPeer, PUN's connection object
// (with the settings of its base ExitGames.Client.Photon.PhotonPeer). No socket is opened: what
// would come back from the Photon server is queued here and dispatched on the next frame
// (UnityEngine.Host.BeforeFrame), as PUN's PhotonHandler dispatches incoming commands each frame.
//
// OnCustomOperationResponse and OnCustomEvent are the hook that the game's modified PUN offered
// for its own server's operations: OpCustom hands the request to the game server stand-in
// (stubs/GameServer) and its OperationResponse comes back through OnCustomOperationResponse on
// a later frame; events the server pushes come through OnCustomEvent. The game's PhotonPeerListener
// subscribes to them. Subscribers are kept across PhotonNetwork.ResetStandIn().
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using GameServerStandIn;

public class NetworkingPeer
{
    readonly Queue<Action> incoming = new Queue<Action>();
    int generation;

    public event Action<OperationResponse> OnCustomOperationResponse;
    public event Action<EventData> OnCustomEvent;

    public string ServerAddress { get; internal set; } = "";
    public int MaximumTransferUnit { get; set; } = 1200;
    public int DisconnectTimeout { get; set; } = 10000;
    public int SentCountAllowance { get; set; } = 5;

    public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId = 0, bool encrypt = false)
    {
        if (PhotonNetwork.offlineMode || !PhotonNetwork.connected)
        {
            UnityEngine.Debug.LogError("Cannot send op: " + customOpCode + " Not connected. PeerState: " + PhotonNetwork.connectionStateDetailed);
            return false;
        }
        OperationResponse response = GameServer.HandleOperation(customOpCode, customOpParameters ?? new Dictionary<byte, object>());
        Later(() =>
        {
            Action<OperationResponse> handler = OnCustomOperationResponse;
            if (handler != null) handler(response);
        });
        return true;
    }

    internal bool HasIncoming { get { return incoming.Count > 0 || GameServer.PendingEvents > 0; } }

    internal void Later(Action message)
    {
        incoming.Enqueue(message);
    }

    // Drops what has not arrived yet (a disconnect loses it).
    internal void Clear()
    {
        incoming.Clear();
        generation++;
    }

    // Delivers what arrived before this frame: queued answers first, then the events the server pushed.
    public bool DispatchIncomingCommands()
    {
        int count = incoming.Count, gen = generation;
        for (int i = 0; i < count && gen == generation && incoming.Count > 0; i++) incoming.Dequeue()();

        int events = GameServer.PendingEvents;
        for (int i = 0; i < events; i++)
        {
            EventData e = GameServer.TakeEvent();
            if (e == null) break;
            Action<EventData> handler = OnCustomEvent;
            // A client that is not connected never gets the server's events.
            if (PhotonNetwork.connected && !PhotonNetwork.offlineMode && handler != null) handler(e);
        }
        return HasIncoming;
    }

    internal void ResetSettings()
    {
        ServerAddress = "";
        MaximumTransferUnit = 1200;
        DisconnectTimeout = 10000;
        SentCountAllowance = 5;
    }
}
