/// <summary>
/// Available types of authentication supported as String parameter.
/// </summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Custom OAuth service name and auth data.</summary>
    Custom = 0,
    /// <summary>Streamlined Steam service auth with just ticket as parameter.</summary>
    Steam = 1,
    /// <summary>Streamlined Facebook service auth with just token as parameter.</summary>
    Facebook = 2,
    /// <summary>Disables custom authentication. Same as not providing any AuthenticationValues for connect (more precisely for: OpAuthenticate).</summary>
    None = 255
}
