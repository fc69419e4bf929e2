/// <summary>
/// Delegate for news and events updates
/// </summary>
public delegate void NewsAndEventsChanged();
