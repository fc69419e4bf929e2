/// <summary>
/// Callback signature receiving the enemy that has just spawned.
/// </summary>
public delegate void OnEnemySpawned(BaseEnemy enemy);
