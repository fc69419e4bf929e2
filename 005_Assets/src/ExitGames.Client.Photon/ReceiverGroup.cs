namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Defines options for receiver groups. Used for sending event with Operation RaiseEvent.
    /// </summary>
    public enum ReceiverGroup : byte
    {
        /// <summary>All of the room/game except the sending client/player/actor.</summary>
        Others = 0,

        /// <summary>All players/actors in the room/game - including the sending player/actor.</summary>
        All = 1,

        /// <summary>The MasterClient of the room.</summary>
        MasterClient = 2
    }
}
