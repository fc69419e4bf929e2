/// <summary>
/// This type is only used by the PhotonView code to apply the correct operation when joining a room (dependent on the PhotonNetworkingMessage).
/// </summary>
internal enum JoinType
{
    CreateGame,
    JoinGame,
    JoinRandomGame,
    JoinOrCreateOnDemand,
}
