/// <summary>
/// Parameterless callback signature for the moment all enemies have died.
/// </summary>
public delegate void OnAllEnemiesDied();
