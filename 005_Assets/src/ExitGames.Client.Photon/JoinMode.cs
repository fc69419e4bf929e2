namespace ExitGames.Client.Photon
{
    /// <summary>Specifies the matchmaking behavior of a PhotonClient when entering a room.</summary>
    public enum JoinMode : byte
    {
        /// <summary>
        /// A default join will succeed if a room exists and has player slots left.
        /// </summary>
        Default,

        /// <summary>
        /// Creates the specified room and joins it, unless the room already exists.
        /// </summary>
        CreateIfNotExists,

        /// <summary>
        /// Rejoins a room in which the player had been before, or joins it otherwise.
        /// </summary>
        JoinOrRejoin,

        /// <summary>
        /// Joins only a room in which the player had been before.
        /// </summary>
        RejoinOnly,
    }
}
