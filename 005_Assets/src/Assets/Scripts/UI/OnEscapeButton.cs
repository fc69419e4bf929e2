/// <summary>
/// Parameterless callback signature for reacting to a press of the escape button.
/// </summary>
public delegate void OnEscapeButton();
