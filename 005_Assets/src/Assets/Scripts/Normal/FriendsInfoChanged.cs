/// <summary>
/// Delegate for friends updates
/// </summary>
public delegate void FriendsInfoChanged();
