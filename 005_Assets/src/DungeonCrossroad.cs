/*
 * A dungeon grid node that tracks its roads and reports hero arrival to
 * DungeonPathController.current. It also creates spawn points and barrel positions beside its
 * roads. Adding a new road creates two spawn points offset toward the neighbour and refreshes the
 * DungeonSpawner. Barrel places are computed lazily on the first AddBarrel call. They come only
 * from Closed roads and only if some road is Open, and each place is used up once taken.
 */
using UnityEngine;
using System.Collections.Generic;
using Obravel.Logger;

[System.Serializable]
public class DungeonCrossroad : MonoBehaviour 
{
    public IntPair position;
    public List<DungeonRoad> roads = new List<DungeonRoad>();
    public GameObject spawnPointPrefab;
    public GameObject spawnPointsContainer;

    public GameObject barrelsParent;
    public Vector3 xLength;
    public Vector3 yLength;

    private List<Vector3> unusedBarrelPlaces;

    /// <summary>
    /// True when no road has left the Virgin state, which includes a crossroad with no roads.
    /// </summary>
    public bool IsVirgin() {
    	foreach(DungeonRoad road in roads) {
    		if(road.State != RoadState.Virgin) {
    			return false;
    		}
    	}
    	return true;
    }

    /// <summary>
    /// Needs at least one Open road, so a crossroad with no roads counts as unreachable.
    /// </summary>
    public bool IsReachable() {
    	foreach(DungeonRoad road in roads) {
    		if(road.State == RoadState.Open) {
    			return true;
    		}
    	}
    	return false;
    }

    /// <summary>
    /// Linear search by the neighbour's grid position; returns null when no road leads there.
    /// </summary>
    public DungeonRoad GetRoadTo(IntPair position) {
        foreach(DungeonRoad road in roads)
        {
            if(road.GetConnectedCrossroad(this).position.IsEqualTo(position))
                return road;
        }

        return null;
    }

    void OnTriggerEnter(Collider other) {
        if (DungeonPathController.current != null && Hero.Unit != null && other.gameObject == Hero.Unit.gameObject)
        {
            DungeonPathController.current.CrossroadAchieved(this);
            // Turned off after reporting so the arrival is not reported again; OnTriggerExit turns
            // it back on when the hero leaves.
            collider.enabled = false;
        }
    }

    void OnTriggerExit(Collider other) {
        if(Hero.Unit != null && other.gameObject == Hero.Unit.gameObject) {
            collider.enabled = true;
        }
    }

    void AddSpawnPoints(IntPair otherCrossroadPosition)
    {
        float minDistance = 0.06f;
        float offsetFactor = 0.29f; // should be between minDistance and 0.5-minDistance
        Vector3[] positionOffsets = new Vector3[2];

        // crossroad is in the same x or y line with this connected crossroad
        if(otherCrossroadPosition.First != position.First)
        {
            // Example: a neighbour one step away on First gives 0.29*xLength ± 0.06*yLength, which
            // is two points on either side of the road toward the neighbour.
            positionOffsets[0] = (float)(otherCrossroadPosition - position).First * xLength * offsetFactor + yLength * minDistance;
            positionOffsets[1] = (float)(otherCrossroadPosition - position).First * xLength * offsetFactor - yLength * minDistance;
        }
        else
        {
            positionOffsets[0] = (float)(otherCrossroadPosition - position).Second * yLength * offsetFactor + xLength * minDistance;
            positionOffsets[1] = (float)(otherCrossroadPosition - position).Second * yLength * offsetFactor - xLength * minDistance;
        }

        for (int i = 0; i < positionOffsets.Length; i++)
        {
            GameObject spawnPoint = (GameObject)Instantiate(spawnPointPrefab);
            spawnPoint.transform.parent = spawnPointsContainer.transform;
            spawnPoint.transform.localPosition = positionOffsets[i];
            spawnPoint.GetComponent<EnemySpawnPointBase>().count = 0;
            // The suffix is roads.Count + i*4; for the second road this gives SpawnPoint_rand_2
            // and SpawnPoint_rand_6.
            spawnPoint.name = "SpawnPoint_rand_" + (roads.Count + i * 4);
        }
    }

	public bool AddBarrel (GameObject prefab, Transform parent) {
		UpdateBarrelPlaces ();
		// Returns false without placing anything; DungeonBarrelsGenerator then drops this
		// crossroad from its list.
		if (unusedBarrelPlaces.Count < 1 || prefab == null) {
			Log.w ("AddBarrel error: unusedBarrelPlaces.Count=" + unusedBarrelPlaces.Count + ". prefab=" + prefab);
			return false;
		}

		int index = Random.Range (0, unusedBarrelPlaces.Count);
		GameObject barrel = (GameObject)Instantiate (prefab);
		barrel.transform.parent = parent;
		// Places are offsets from this crossroad, so they are added to its localPosition under the
		// given parent.
		barrel.transform.localPosition = this.transform.localPosition + unusedBarrelPlaces [index];
		unusedBarrelPlaces.RemoveAt (index);
		return true;
	}

	void UpdateBarrelPlaces () {
		// The list is built only once, so roads added or changed later do not change it.
		if (unusedBarrelPlaces == null) {
			unusedBarrelPlaces = new List<Vector3>();
			if (IsReachable()) {
				float minRoadDistance = 0.06f;
				float offsetFactor = 0.37f; // should be between minDistance and 0.5-minDistance
				

				foreach (DungeonRoad road in roads) {
					// Each Closed road gives two places, using the larger 0.37 factor instead of
					// the 0.29 used for spawn points.
					if (road.State == RoadState.Closed) {
						IntPair otherCrossroadPosition = road.GetConnectedCrossroad (this).position;
						// crossroad is in the same x or y line with this connected crossroad
						if (otherCrossroadPosition.First != position.First) {
							unusedBarrelPlaces.Add ((otherCrossroadPosition - position).First * xLength * offsetFactor + yLength * minRoadDistance);
							unusedBarrelPlaces.Add ((otherCrossroadPosition - position).First * xLength * offsetFactor - yLength * minRoadDistance);
						} else {
							unusedBarrelPlaces.Add ((otherCrossroadPosition - position).Second * yLength * offsetFactor + xLength * minRoadDistance);
							unusedBarrelPlaces.Add ((otherCrossroadPosition - position).Second * yLength * offsetFactor - xLength * minRoadDistance);
						}
					}
				}
			}
		}
	}

    public void AddRoad(DungeonRoad road)
    {
        // Duplicate roads are ignored, so their spawn points are not created twice.
        if (!roads.Contains(road))
        {
            roads.Add(road);
            AddSpawnPoints(road.GetConnectedCrossroad(this).position);

            GetComponent<DungeonSpawner>().UpdateSpawnPoints(); // ! should be called at least once after generating all dungeons
        }
    }
}
