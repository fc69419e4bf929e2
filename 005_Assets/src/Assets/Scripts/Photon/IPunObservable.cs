/// <summary>
/// Defines the OnPhotonSerializeView method to make it easy to implement correctly for observation.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
    /// </summary>
    /// <remarks>
    /// This method will be called in scripts that are assigned as Observed component of a PhotonView.<br/>
    /// PhotonNetwork.isMessageQueueRunning affects if this method is called while loading levels or if in lower send rates.
    ///
    /// Notes:<br/>
    /// Implementing this method, you can customize which values are sent in the PhotonStream.<br/>
    /// Your code defines what is being sent (Write) and how it is converted back to non-serialized data (Read).<br/>
    /// Serialization is for optimization, not security, so don't send any full class instance or anything like that.<br/>
    ///
    /// It is called on the GameObject that has the PhotonView component attached, on all scripts that are assigned as
    /// observed component (see PhotonView.ObservedComponents).<br/>
    /// </remarks>
    /// <param name="stream">Read or write to this stream to send/receive data.</param>
    /// <param name="info">Extended info about the serialization.</param>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
