/// <summary>
/// Parameterless callback signature for reacting when a trap is destroyed.
/// </summary>
public delegate void OnTrapDestroy();
