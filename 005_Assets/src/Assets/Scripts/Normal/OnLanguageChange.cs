/// <summary>
/// Parameterless callback signature for subscribers notified of a language change.
/// </summary>
public delegate void OnLanguageChange();
