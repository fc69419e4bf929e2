/// <summary>
/// Parameterless, void callback signature for an action started from a dialog.
/// </summary>
public delegate void DialogAction();
