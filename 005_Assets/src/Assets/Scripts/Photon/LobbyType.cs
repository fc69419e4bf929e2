/// <summary>
/// Types of lobbies available. Refer to http://doc.exitgamescloud.com/Lobby for more information.
/// </summary>
/// <remarks>
/// Set the lobby type when you join or create one in PhotonNetwork.JoinLobby or PhotonNetwork.JoinOrCreateLobby.
///
/// There is no support for RandomMatching for clients.
/// When you join in a AsyncRandomLobby, the server will match you in a room with a similar set of rooms (the room names).
/// No room names given as filter means: Match to empty names (which will be set on room name creation if you use PhotonNetwork.CreateRoom(null)).
///
/// Note: The Lobby.Name is different from the AppID + AppVersion.
/// For one AppID (and version), at any time, there are 0-N lobbies per type. The name it what separates them.
///
/// By default, all servers offer one lobby per type. This is the "default" lobby. This is what Photon clients will use, unless you override the JoinLobby() lobby.
///
/// To use uses multiple lobbies on the same Photon server, you can set this JoinLobby().
///
/// [MasterServer Rules](http://doc.exitgamescloud.com/MasterServer/Operations)
/// </remarks>
public enum LobbyType : byte
{
    /// <summary>
    /// The default lobby type.
    /// </summary>
    Default = 0,
    /// <summary>
    /// This lobby type lists rooms like it uses the `Default` lobby but adds a filter by matchmaking properties (also op-creation parameter).
    /// </summary>
    SqlLobby = 2,
    /// <summary>
    /// This lobby is used to match game between random matchmaking clients with similar room names filter. On this server implementation, it is allowed to call OpJoinRandomGame within a RandomMatchingLobby.
    /// </summary>
    AsyncRandomLobby = 3
}
