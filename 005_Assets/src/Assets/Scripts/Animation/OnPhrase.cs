/// <summary>
/// Callback signature called when a phrase starts, passing the phrase's integer number.
/// </summary>
public delegate void OnPhraseStart(int phrase);
