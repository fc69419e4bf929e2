using Common.Operations;
using Common.Types;

/// <summary>
/// Event, which called when user was connected to one of the social networks
/// </summary>
/// <param name="loginInfoKind">Social network type</param>
/// <param name="errorCode">Error code or OK</param>
public delegate void SocialConnectDelegate(LoginInfoKind loginInfoKind, CustomErrorCode errorCode);
