/// <summary>
/// Parameterless callback signature for a click on a continue button.
/// </summary>
public delegate void OnContinueButtonClicked();
