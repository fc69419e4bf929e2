/// <summary>
/// Summarizes the connection progress per server type.
/// </summary>
/// <remarks>
/// Nameserver, Gameserver, Masterserver.
/// </remarks>
public enum ConnectionState
{
    /// <summary>Not connected.. every process has finished.</summary>
    Disconnected,

    /// <summary>Started to connect to a server.</summary>
    Connecting,

    /// <summary>Connection to a server is done. </summary>
    Connected,

    /// <summary>Started to disconnect.</summary>
    Disconnecting,

    /// <summary>Initializing the application..</summary>
    InitializingApplication
}
