/// <summary>
/// Callback signature receiving the unit involved in a puddle attack.
/// </summary>
public delegate void OnPuddleAttack(BaseUnit unit);
