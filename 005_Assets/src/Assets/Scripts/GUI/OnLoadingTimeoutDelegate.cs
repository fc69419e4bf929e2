/// <summary>
/// Parameterless callback signature for reacting to a loading timeout.
/// </summary>
public delegate void OnLoadingTimeoutDelegate();
