/// <summary>
/// Callback signature receiving the enemy that died, for subscribers to enemy deaths.
/// </summary>
public delegate void OnEnemyDied(BaseEnemy enemy);
