/*
 * Chooses wave presets and enemy levels from the current tower floor.
 */
using UnityEngine;

public class InfinityWaveSpawner : WaveEnemySpawner 
{
	public int maxDiffFloors = 20;
	
	protected override WavePreset GetRandomPreset()
	{
		// Floor 21 with maxDiffFloors 20 gives index 0, reusing floor 1's preset.
		int presetId = (InfinityTowerGameManager.currentFloor - 1) % maxDiffFloors;
		return wavePresets[presetId];
	}	

    protected override int GetEnemyLevel(BaseEnemy enemy) 
    { 
        InfinityTowerGameManager gameManager = (InfinityTowerGameManager)InfinityTowerGameManager.current;
        
        // Floors past the list's length reuse its last entry.
        return gameManager.enemyLevelPerWave[Mathf.Min(InfinityTowerGameManager.currentFloor, gameManager.enemyLevelPerWave.Count) - 1];
    }
}
