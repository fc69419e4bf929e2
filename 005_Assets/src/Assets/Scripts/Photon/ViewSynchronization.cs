/// <summary>
/// Options for optimized reliable-sync of PhotonView state.
/// </summary>
/// <remarks>
/// Reliable delta compressed updates can be useful when Instantiating networked Gameobjects at runtime.
/// Unreliable updates can be useful to save traffic when many updates are needed, so loss of messages
/// is anyways tolerated. Unreliable updates are not available for Scene Gameobjects (placed in Scene Editor).
/// </remarks>
public enum ViewSynchronization
{
    /// <summary>
    /// Do not send state updates but only Instantiate and RPC calls.
    /// </summary>
    Off,
    /// <summary>
    /// Send state updates but do it in a reliable way, with knowledge about the previous value.
    /// </summary>
    ReliableDeltaCompressed,
    /// <summary>
    /// Does not require a constant connection (on the other hand: packets might get lost). Unreliable messages do not have a "sequence" and are faster. They can be lost (which is usually no problem for movement) and don't require an ACK (so if they don't get to the target, nobody will tell the sender).
    /// </summary>
    Unreliable,
    /// <summary>
    /// If nothing changes, nothing is sent. Unlike setting the state to OFF, changes are sent normally.
    /// </summary>
    UnreliableOnChange
}
