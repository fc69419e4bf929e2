/*
 * One-shot timed spawner that, when it fires, also makes the linked point spawner spawn all its
 * enemies.
 */
using MonsterLove.StateMachine;
using Parameters;
using Obravel.Logger;
using UnityEngine;
public class EnemySPTimeSpawner : EnemyTimeSpawner
{
	public SpawnPointsEnemySpawner spawner;
    public override void SpawnAllEnemies()
    {
        base.SpawnAllEnemies();
        spawner.SpawnAllEnemies();
    }
}
