using UnityEngine;

public class StartSpawn : MonoBehaviour {
	public EnemySpawner spawner;
	public bool once = true;
	
	// This allows the trigger to perform its action on trigger entry the first time only.
	private bool triggered = false;
	
	private void Awake() {
		if (spawner == null) {
			spawner = GetComponentInChildren<EnemySpawner>();
		}
	}
	
	protected void OnTriggerEnter(Collider other) {
		if (triggered && once || other.gameObject.GetComponent<Hero>() == null) {
			return;
		}
		
		triggered = true;
		
		if (spawner != null) {
			spawner.SpawnAllEnemies();
		} else {
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Start spawn utility helper: Spawner was not found.");
		}
	}
	
}
