using System.Linq;

/// <summary>
/// Connection callbacks
/// </summary>
public interface IConnectionListener
{
    /// <summary>
    /// Normal connection callback if no verification or embedded connection not used
    /// Verification - set on login, normally from facebook or other callback
    /// Called if connection is succesfull
    /// </summary>
    void OnConnected();
}
