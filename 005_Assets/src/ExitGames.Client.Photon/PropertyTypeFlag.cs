namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Defines the type of game properties: room (game) or actors (players).
    /// </summary>
    [System.Flags]
    public enum PropertyTypeFlag : byte
    {
        None = 0x00,
        Game = 0x01,
        Actor = 0x02,
        GameAndActor = Game | Actor
    }
}
