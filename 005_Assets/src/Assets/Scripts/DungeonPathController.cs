/*
 * Drives a path indicator toward the centre crossroad. SetWays stores two routes ordered from
 * centre to start, and each crossroad reached on one of them gives the indicator the remaining
 * crossroads down to the centre. Reaching (0,0) hides the indicator and stops all further updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonPathController : MonoBehaviour {

    public static DungeonPathController current = null;
    List<DungeonCrossroad>[] ways;
    bool pathFinished;

	void Awake () {
        current = this;
	}

    public void SetWays(List<DungeonCrossroad> way1, List<DungeonCrossroad> way2) {
        ways = new List<DungeonCrossroad>[2];
        ways[0] = way1;
        ways[1] = way2;
    }

    /// <summary>
    /// With count j, the points run from crossroads[j-1] down to crossroads[0]; j = 3 gives 2, 1,
    /// 0, and count 0 gives none and disables the shower.
    /// </summary>
    void SetDestinations(List<DungeonCrossroad> crossroads, int count) {
        var indicatorPoints = new List<Transform>();
        for (int j = Mathf.Min(count - 1, crossroads.Count - 1); j >= 0; j--) {
            indicatorPoints.Add(crossroads[j].transform);
        }
        PathShower.SetNavigationPoints(indicatorPoints);
        PathShower.Instance.enabled = count > 0;
    }

    public void CrossroadAchieved(DungeonCrossroad crossroad) {
        if (pathFinished) return;
        if (crossroad.position.IsEqualTo(new IntPair(0, 0))) {
            pathFinished = true;
            SetDestinations(new List<DungeonCrossroad>(), 0);
        }
        for (int i = 0; i < ways.Length; i++) {
            for (int j = 0; j < ways[i].Count; j++) {
                if (ways[i][j] == crossroad) {
                    // The last entry is the start, which leaves the indicator unchanged; only the
                    // first matching way is used.
                    if (j != ways[i].Count - 1) {
                        SetDestinations(ways[i], j);
                    }
                    return;
                }
            }
        }
    }

}
