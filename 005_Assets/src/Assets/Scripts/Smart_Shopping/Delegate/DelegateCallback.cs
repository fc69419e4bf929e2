using System;
/// <summary>
/// Delegate for NotificationCenter call
/// </summary>
/// <param name="notification">Notification with its parameters</param>
public delegate void DelegateCallback(NotificationCenter.Notification notification);
