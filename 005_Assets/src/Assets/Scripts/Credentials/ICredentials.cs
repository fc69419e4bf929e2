using Common.Operations;
using Common.Types;

/// <summary>
/// User credentials interface
/// </summary>
public interface ICredentials
{
    /// <summary>
    /// Gets login type
    /// </summary>
    LoginInfoKind LoginType { get; }

    /// <summary>
    /// User AuthData
    /// </summary>
    AuthData AuthData { get; }

    /// <summary>
    /// Unique userId
    /// </summary>
    string UserId { get; }

    /// <summary>
    /// User name
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// User picture URL
    /// </summary>
    string PictureUrl { get; }

    /// <summary>
    /// Return true if already logged in
    /// </summary>
    bool IsLoggedIn { get; }

    /// <summary>
    /// Login user
    /// </summary>
    /// <param name="callback">Callback to call when user successfully logged in</param>
    void Login(CredentialsReplyDelegate callback);

    /// <summary>
    /// Logout user
    /// </summary>
    /// <param name="callback">Callback to call when user successfully logged out</param>
    void Logout(CredentialsReplyDelegate callback);
}
