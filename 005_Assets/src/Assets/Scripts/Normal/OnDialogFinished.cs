/// <summary>
/// Parameterless callback signature for subscribers notified when a dialog finishes.
/// </summary>
public delegate void OnDialogFinished();
