/*
 * Timed repeating spawner whose every spawn also makes the linked point spawner spawn all its
 * enemies.
 */
using MonsterLove.StateMachine;
using Parameters;
using Obravel.Logger;
using UnityEngine;
public class EnemySPTRSpawner : EnemyTimeRepeatSpawner
{
	public SpawnPointsEnemySpawner spawner;
	
	public override void SpawnAllEnemies()
	{
		base.SpawnAllEnemies();
		spawner.SpawnAllEnemies();
	}
}
