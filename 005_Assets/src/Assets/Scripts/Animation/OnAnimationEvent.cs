/// <summary>
/// Callback signature for handlers that receive an animation event identified by name.
/// </summary>
public delegate void OnAnimationEvent(string name);
