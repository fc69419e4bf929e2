/*
 * After base init, points the last area's spawner at OnAllEnemiesDied, cuts a wave spawner's delay
 * to 0.2 s, and spawns all its enemies when the last area is entered.
 */
using UnityEngine;

public class LevelEndWaveGameManager : BaseGameManager
{
    public EnemySpawner lastAreaSpawner;

    protected override void Init()
    {
        base.Init();
        if (lastAreaSpawner != null)
        {
            lastAreaSpawner.onAllEnemiesDied = OnAllEnemiesDied;

            if (lastAreaSpawner is WaveEnemySpawner)
                ((WaveEnemySpawner)lastAreaSpawner).delaySpawn = 0.2f;
        }
    }
    
    public void OnLastAreaEntered()
    {
        lastAreaSpawner.SpawnAllEnemies();
    }
}
