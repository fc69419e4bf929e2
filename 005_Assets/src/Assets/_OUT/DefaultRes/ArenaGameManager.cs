using UnityEngine;

/// <summary>
/// Survival arena: the enemies come from several spawners of the scene (waves); the mission ends when
/// every spawner of the arena has spawned and lost all its enemies.
/// </summary>
public class ArenaGameManager : BaseGameManager
{
    protected EnemySpawner[] arenaSpawners = new EnemySpawner[0];

    protected override void Init()
    {
        base.Init();

        arenaSpawners = NGUITools.FindActive<EnemySpawner>();
        foreach (EnemySpawner spawner in arenaSpawners)
        {
            if (spawner != enemySpawner)
            {
                spawner.onAllEnemiesDied = OnAllEnemiesDied;
            }
        }
    }

    protected override void OnAllEnemiesDied()
    {
        if (LevelProgress.IsMisionEnded)
        {
            return;
        }

        // a spawner that has lost all its enemies resets its counts before it calls back: done is one that has spawned and has none to kill
        foreach (EnemySpawner spawner in arenaSpawners)
        {
            if (spawner != null && (spawner.Spawned == 0 || !spawner.AreAllDead()))
            {
                return;
            }
        }

        base.OnAllEnemiesDied();
    }
}
