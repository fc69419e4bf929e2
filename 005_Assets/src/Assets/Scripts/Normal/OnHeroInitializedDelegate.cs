/// <summary>
/// Callback signature receiving the hero unit once it is initialized.
/// </summary>
public delegate void OnHeroInitialized(BaseUnit hero);
