/*
 * Ends the arena only when the base enemy spawner and the optional bot spawner are both cleared;
 * bot deaths report through the same handler.
 */
using UnityEngine;

public class BossArenaGameManager : BaseGameManager 
{
	public PointSpawner botsSpawner;
	
	protected override void Init()
	{
		base.Init();
		
		if(botsSpawner != null)
		{
			botsSpawner.onAllEnemiesDied = OnAllEnemiesDied;
		}
	}
	
	protected override void OnAllEnemiesDied()
	{
		// Once the main enemies are all dead, new bots stop spawning so the remaining ones can be
		// cleared.
		if(enemySpawner.AreAllDead() && botsSpawner != null)
		{
			botsSpawner.StopSpawn();
		}

		if(enemySpawner.AreAllDead() && (botsSpawner == null || botsSpawner.AreAllDead()))
		{
			base.OnAllEnemiesDied();
		}
	}
}
