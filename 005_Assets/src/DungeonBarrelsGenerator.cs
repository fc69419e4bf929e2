/*
 * Places barrel prefabs on the crossroads of two dungeon routes, and each route has its own list
 * of prefab counts. Each prefab is tried on random crossroads. A crossroad that rejects a barrel
 * is removed from the passed list, which is modified in place.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameObjectCount {
	public GameObject obj;
	public int count;
	public int deviation;

	/// <summary>
	/// Uniform over count-deviation..count+deviation because the int Random.Range excludes its
	/// maximum; for example, count 3 and deviation 1 yields 2, 3 or 4.
	/// </summary>
	public int GetRandCount () {
		return count - deviation + Random.Range (0, 2 * deviation + 1);
	}
}

public class DungeonBarrelsGenerator : MonoBehaviour {

	public Transform barrelsParent;	
	
	public GameObjectCount[] longWayBarrelCounts;	
	public GameObjectCount[] shortWayBarrelCounts;

	public void PlaceBarrelsAtWays (List<DungeonCrossroad> longWay, List<DungeonCrossroad> shortWay) {
		PlaceBarrelsAtCrossroads (longWay, longWayBarrelCounts);		
		PlaceBarrelsAtCrossroads (shortWay, shortWayBarrelCounts);		
	}

	void PlaceBarrelsAtCrossroads (List<DungeonCrossroad> crossroads, GameObjectCount[] barrelCounts) {
		List<GameObject> barrelPrefabs = new List<GameObject>();

		foreach(GameObjectCount objCount in barrelCounts) {
			for(int i = 0, count = objCount.GetRandCount(); i < count; ++ i) {
				barrelPrefabs.Add(objCount.obj);
			}
		}

		foreach(GameObject prefab in barrelPrefabs) {
			// Once the list is empty, the remaining prefabs are skipped without placing them.
			while (crossroads.Count > 0) {				
				DungeonCrossroad crossroad = crossroads[Random.Range (0, crossroads.Count)];	
				if(crossroad.AddBarrel(prefab, barrelsParent)) {
					break;
				}
				crossroads.Remove(crossroad);
			}
		}
	}
}
