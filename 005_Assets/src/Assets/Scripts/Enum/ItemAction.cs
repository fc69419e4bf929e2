/// <summary>
/// Parameterless, void callback signature for an action tied to an item.
/// </summary>
public delegate void ItemAction();
