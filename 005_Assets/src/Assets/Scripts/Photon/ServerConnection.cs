/// <summary>
/// Connections "states" mark the connect/reconnect pathway and shape the reaction to disconnects.
/// </summary>
public enum ServerConnection
{
    /// <summary>
    /// This server is where matchmaking gets done and where clients get familiar with lobbies and off-line rooms (aka game listings).
    /// </summary>
    MasterServer,

    /// <summary>
    /// This server is where you go when you want to play. Depending on the room's properties, you might get back to the master in case the room closes or is full.
    /// </summary>
    GameServer,

    /// <summary>This Photon Server is mainly needed to find the ip address of other servers.</summary>
    NameServer
}
