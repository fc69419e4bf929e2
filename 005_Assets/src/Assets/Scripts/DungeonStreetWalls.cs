/*
 * Holds serialized lists of roads that have a street wall, split by orientation. CheckHasWall uses
 * the vertical list when both ends share x and the horizontal one otherwise. FindRoad matches a
 * listed road in either direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonStreetWalls : MonoBehaviour {

    public List<IntPairPair> verticalWalls;
    public List<IntPairPair> horizontalWalls;
    public static DungeonStreetWalls current;

    void Awake() {
        current = this;
    }

    public bool FindRoad(IntPairPair road, List<IntPairPair> roads) {
        foreach (var item in roads) {
            if (item.IsEqualTo(road)) {
                return true;
            }
            if (item.IsReversed(road)) {
                return true;
            }
        }
        return false;
    }

    public bool CheckHasWall(IntPairPair road)
    {
        return FindRoad(road, road.from.First == road.to.First ? verticalWalls : horizontalWalls);
    }

}
