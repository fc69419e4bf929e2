/// <summary>
/// Defines how much logging is made. The logging might slow your game, so consider adjusting this setting in release builds.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Errors only.
    /// </summary>
    ErrorsOnly,

    /// <summary>
    /// Informational (general) logging.
    /// </summary>
    Informational,

    /// <summary>
    /// Full logging (a lot). Currently not in use.
    /// </summary>
    Full,
}
