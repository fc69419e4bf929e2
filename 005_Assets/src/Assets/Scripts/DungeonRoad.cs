/*
 * Describes one grid edge: IntPairPair is an endpoint pair that can be compared in either
 * direction, and DungeonRoad joins two crossroads. Setting State shows either a randomly chosen
 * wall (Closed) or the door, and hides the road entirely while Undefined. AddRandomTrap spends
 * part of an (axes, spikes) budget on this road, placing axes only where DungeonStreetWalls lists
 * a wall for it.
 */
using UnityEngine;
using System;

[Serializable]
public class IntPairPair {
    public IntPair from;
    public IntPair to;

    public IntPairPair(IntPair p1, IntPair p2) {
        from = p1;
        to = p2;
    }

    /// <summary>
    /// True when other joins the same endpoints in the opposite direction.
    /// </summary>
    public bool IsReversed(IntPairPair other) {
        return other.from.IsEqualTo(to) && other.to.IsEqualTo(from); 
    }

    public bool IsEqualTo(IntPairPair other) {
        return other.from.IsEqualTo(from) && other.to.IsEqualTo(to);
    }
}

public class DungeonRoad : MonoBehaviour {

    public RoadType type;
    RoadState state;
    public GameObject[] horizontalWalls;
    public GameObject[] verticalWalls;
    public GameObject door;
    public GameObject wallParent;
    public DungeonCrossroad[] destinations = new DungeonCrossroad[2];
    public EnemySpawnPointSingle[,] spawnPoints = new EnemySpawnPointSingle[2, 2];

    //traps
    public GameObject trapParent;
    public GameObject axeTrapPrefab;
    public GameObject strikesTrapPrefab;

    /// <summary>
    /// Overwritten by every AddRandomTrap call.
    /// </summary>
    public bool axeTrapAvailable = true;

    public Vector3[] axePositionsVertical = new Vector3[]{
        new Vector3(-2.33f, 2.82f, -3.98f),
        new Vector3(-4.397f, 2.82f, 3.731f)
    };

    public Vector3[] axePositionsHorizontal = new Vector3[]{
        new Vector3(-3.169f, 2.82f, -3.453f),
        new Vector3(-4.934f, 2.82f, 3.453f)
    };

    public Vector3[] spikesPositionsVertical = new Vector3[]{
        new Vector3(1.95f, 0f, -7.33f),
        new Vector3(-1.95f, 0f, 7.33f)
    };

    public Vector3[] spikesPositionsHorizontal = new Vector3[]{
        new Vector3(8.1f, 0f, 0f),
        new Vector3(-8.1f, 0f, 0f)
    };

    /// <summary>
    /// Picks axes with chance First/Sum when they are allowed; (3,3) gives Range(0,6) &lt; 3, which
    /// is 50%. Otherwise it picks spikes. It places 2 traps with 40% chance and 1 otherwise, capped
    /// by what remains of that kind, and returns the reduced budget. If axes are not allowed and no
    /// spikes remain, nothing is placed.
    /// </summary>
    public IntPair AddRandomTrap(IntPair trapsCount) {
        axeTrapAvailable = DungeonStreetWalls.current != null && DungeonStreetWalls.current.CheckHasWall(
            new IntPairPair(destinations[0].position, destinations[1].position));
        bool switchBit = UnityEngine.Random.Range(0, trapsCount.Sum) < trapsCount.First && axeTrapAvailable;
        var prefab = switchBit ? axeTrapPrefab : strikesTrapPrefab;
        var currentTrapsCount = switchBit ? trapsCount.First : trapsCount.Second;
        var trapsBlockCount = UnityEngine.Random.Range(0f, 1f) < 0.4f ? Mathf.Min(2, currentTrapsCount) : Mathf.Min(1, currentTrapsCount);
        trapsCount -= switchBit ? new IntPair(trapsBlockCount, 0) : new IntPair(0, trapsBlockCount); 
        for (int i = 0; i < trapsBlockCount; i++) {
            var trap = (GameObject)Instantiate(prefab);
            trap.transform.parent = trapParent.transform;
            if (switchBit) {
                if (type == RoadType.Horizontal) {
                    // A single trap takes one of the two slots at random, while a pair fills slots
                    // 0 and 1.
                    trap.transform.localPosition = axePositionsHorizontal[trapsBlockCount == 1 ? UnityEngine.Random.Range(0, 2) : i];
                    trap.transform.localRotation = Quaternion.Euler(0f, -90, 0);
                }
                else {
                    trap.transform.localPosition = axePositionsVertical[trapsBlockCount == 1 ? UnityEngine.Random.Range(0, 2) : i];
                    trap.transform.localRotation = Quaternion.Euler(0f, -15, 0);
                }
            }
            else {
                if (type == RoadType.Horizontal) trap.transform.localPosition = spikesPositionsHorizontal[trapsBlockCount == 1 ? UnityEngine.Random.Range(0, 2) : i];
                else trap.transform.localPosition = spikesPositionsVertical[trapsBlockCount == 1 ? UnityEngine.Random.Range(0, 2) : i];
            }
            trap.GetComponentInChildren<StaticTrap>().StartTrap(3600);
        }
        return trapsCount;
    }

    /// <summary>
    /// Wall and door are mutually exclusive: a Closed road shows a wall, and any other state shows
    /// the door.
    /// </summary>
    public RoadState State {
        set {
            wallParent.SetActive(value == RoadState.Closed);
            if (door != null)
                door.SetActive(value != RoadState.Closed);
            state = value;
            // Old wall pieces are cleared first, immediately when outside play mode.
            if (Application.isPlaying) AnimationHelper.ClearChildren(wallParent.transform);
            else DungeonLevelGenerator.ClearChildrenImmediate(wallParent.transform);
            if (state == RoadState.Closed) {
                // Random.Range(0, 3) picks index 0, 1 or 2, so each wall array needs at least
                // three prefabs.
                var obj = (GameObject)Instantiate(type == RoadType.Horizontal ? horizontalWalls[UnityEngine.Random.Range(0, 3)] : verticalWalls[UnityEngine.Random.Range(0, 3)]);
                obj.transform.parent = wallParent.transform;
                obj.transform.localPosition = Vector3.zero;
            }
            else {
                DungeonLevelGenerator.ClearChildrenImmediate(wallParent.transform);
            }
            gameObject.SetActive(state != RoadState.Undefined);
        }
        get {
            return state;
        }
    }

    /// <summary>
    /// destinations[0] is crossroad1; both crossroads record this road, which GetRoadTo and
    /// GetConnectedCrossroad lookups rely on.
    /// </summary>
    public void Set(DungeonCrossroad crossroad1, DungeonCrossroad crossroad2, RoadType rType) {
        type = rType;
        destinations[0] = crossroad1;
        destinations[1] = crossroad2;
        crossroad1.AddRoad(this);
        crossroad2.AddRoad(this);
    }

    /// <summary>
    /// Returns the other end, or null when crossroad is neither end.
    /// </summary>
    public DungeonCrossroad GetConnectedCrossroad(DungeonCrossroad crossroad) {
        if (destinations[0].Equals(crossroad)) return destinations[1];
        if (destinations[1].Equals(crossroad)) return destinations[0];
        return null;
    }

}
