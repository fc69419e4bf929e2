/*
 * Builds a dungeon as a grid of crossroads linked by roads, then carves two random routes from one
 * edge start to the centre (0,0). PlaceCrossroadsAndRoads must run first: it fills the flat array
 * that every lookup here indexes, instantiates crossroads, roads and doors, and adds four closed
 * edge entries. GenerateRandomDoubleRoot then opens one entry. It finds a short way by
 * backtracking search and opens it with traps and dead-end branches. It then finds a long way
 * through the roads still left undecided. StartLevel hands the resulting crossroads to the
 * spawner, barrel and path components, so it needs a successful generation before it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Obravel.Logger;

public class DungeonLevelGenerator : MonoBehaviour {
    public GameObject roadPrefab;
    public GameObject crossroadPrefab;
    public GameObject doorPrefab;
    public GameObject crossroadsContainer;
    public GameObject roadsContainer;
    public DoorController doorController;
    public int levelWidth;
    public int levelHeight;
    /// <summary>
    /// Local offset of one grid step in x and in y; yOffset also shifts along x, so the grid is
    /// skewed rather than square.
    /// </summary>
    public Vector3 xOffset = new Vector3(31.78f, 0, 0);
    public Vector3 yOffset = new Vector3(-8.6f, 0, 31.8f);
    /// <summary>
    /// Set by GenerateRandomDoubleRoot to the chosen outer entry crossroad's grid position scaled
    /// by 1.025.
    /// </summary>
    public Vector3 startPoint;

    //ways
    public int shortLength = 11;
    /// <summary>
    /// Allowed spread around shortLength: the short way must take between shortLength -
    /// shortDeviation and shortLength + shortDeviation steps, 10 to 12 with the defaults;
    /// longDeviation works the same way for the long way.
    /// </summary>
    public int shortDeviation = 1;
    public int longLength = 18;
    public int longDeviation = 1;
    /// <summary>
    /// Trap budgets handed to PlaceRoadsOnWay as (axes, spikes) pairs, one pair per way.
    /// </summary>
    public int shortAxeCount = 3;
    public int longAxeCount = 2;
    public int shortSpikesCount = 3;
    public int longSpikesCount = 3;
    /// <summary>
    /// Main routes as returned by GetRandomWay, ordered from the centre at index 0 back to the
    /// start crossroad.
    /// </summary>
    private List<IntPair> shortWay;
    private List<IntPair> longWay;
    /// <summary>
    /// Each way's crossroads without the centre and start, plus any dead-end branch crossroads
    /// PlaceRoadsOnWay opened; StartLevel gives these spawners and barrels.
    /// </summary>
    private List<IntPair> fullShortWay;
    private List<IntPair> fullLongWay;

    /// <summary>
    /// The four edge crossroads on the axes: left, right, bottom, top; a new array is built on each
    /// read.
    /// </summary>
    private IntPair[] Starts {
        get {
            return new IntPair[] {
                new IntPair(-levelWidth, 0),
                new IntPair(levelWidth, 0),
                new IntPair(0, -levelHeight),
                new IntPair(0, levelHeight)
            };
        }
    }

    public static DungeonLevelGenerator Active;

    /// <summary>
    /// Flat storage with a one-cell margin on every side, so x runs from -levelWidth-1 to
    /// levelWidth+1 and y likewise; only read and written through Crossroad and SetCrossroad.
    /// </summary>
    public DungeonCrossroad[] crossroads;
    /// <summary>
    /// Marks the crossroads on the path GetRandomWay is currently exploring, indexed with the same
    /// one-cell margin.
    /// </summary>
    private bool[,] visited;

    /// <summary>
    /// Always takes child 0 until none remain, because DestroyImmediate detaches it at once; it
    /// also works outside play mode, where DungeonRoad calls it.
    /// </summary>
    public static void ClearChildrenImmediate(Transform parent) {
        while (parent.childCount > 0) {
            var child = parent.GetChild(0).gameObject;
            child.SetActive(false);
            DestroyImmediate(child);
        }
    }

    void Awake() {
        Active = this;
    }

    DungeonCrossroad Crossroad(int x, int y) {
        // Column-major index with the margin: for levelWidth 2 and levelHeight 2 each column holds
        // 7 entries, so (0,0) maps to 3*7+3 = 24 of 49, and (-3,-3) maps to 0.
        return crossroads[(x + levelWidth + 1) * (2 * levelHeight + 3) + y + levelHeight + 1];
    }

    DungeonCrossroad Crossroad(IntPair pair) {
        return Crossroad(pair.First, pair.Second);
    }

    void SetCrossroad(int x, int y, DungeonCrossroad crossroad) {
        crossroads[(x + levelWidth + 1) * (2 * levelHeight + 3) + y + levelHeight + 1] = crossroad;
    }

    public DungeonRoad GetRoadFromTo(IntPair from, IntPair to) {
        return Crossroad(from.First, from.Second).GetRoadTo(Crossroad(to.First, to.Second).position);
    }

    /// <summary>
    /// Rebuilds the whole grid from scratch: old crossroads, roads and doors are destroyed and the
    /// door list is cleared before anything new is made.
    /// </summary>
    public void PlaceCrossroadsAndRoads() {
        crossroads = new DungeonCrossroad[(2 * levelWidth + 3) * (2 * levelHeight + 3)];
        doorController.doors.Clear();
        ClearChildrenImmediate(crossroadsContainer.transform);
        ClearChildrenImmediate(roadsContainer.transform);
        ClearChildrenImmediate(doorController.transform);
        // All crossroads must exist before any road, since AddRoad looks both ends up in the
        // array; with levelWidth and levelHeight 2 this makes 25 crossroads.
        for (int x = -levelWidth; x <= levelWidth; x++) {
            for (int y = -levelHeight; y <= levelHeight; y++) {
                AddCrossRoad(new IntPair(x, y)).name = "Crossroad " + x + "x" + y;
            }
        }
        // Horizontal roads join x and x+1 on each row, and vertical roads join y and y+1 on each
        // column: 20 of each for a 5 by 5 grid.
        for (int x = -levelWidth; x < levelWidth; x++) {
            for (int y = -levelHeight; y <= levelHeight; y++) {
                AddRoad(x, x + 1, y, y, RoadType.Horizontal).name = "Road " + x + "-" + (x + 1) + "x" + y;
            }
        }
        for (int x = -levelWidth; x <= levelWidth; x++) {
            for (int y = -levelHeight; y < levelHeight; y++) {
                AddRoad(x, x, y, y + 1, RoadType.Vertical).name = "Road " + x + "x" + y + "-" + (y + 1);
            }
        }
        AddStartPoints();
    }

    /// <summary>
    /// For each start, adds the crossroad at Starts[i].IncrementNonZeroValues() and a road from the
    /// start to it, set Closed so every entry is sealed until one is opened.
    /// </summary>
    void AddStartPoints() {
        for (int i = 0; i < Starts.Length; i++) {
            IntPair inc = Starts[i].IncrementNonZeroValues();
            int x1 = Starts[i].First;
            int y1 = Starts[i].Second;
            int x2 = inc.First;
            int y2 = inc.Second;
            AddCrossRoad(inc).name = "Crossroad " + x2 + "x" + y2;
            // A start with x 0 lies on the vertical axis, so its link is vertical; the others are
            // horizontal.
            AddRoad(x1, x2, y1, y2, Starts[i].First == 0 ? RoadType.Vertical : RoadType.Horizontal).GetComponent<DungeonRoad>().State = RoadState.Closed;
        }  
    }

    GameObject AddCrossRoad(IntPair position) {
        GameObject newCrossroad = (GameObject)Instantiate(crossroadPrefab);
        newCrossroad.transform.parent = crossroadsContainer.transform;
        // Grid position (x, y) becomes x*xOffset + y*yOffset; with the default offsets, (1,1) sits
        // at (23.18, 0, 31.8).
        newCrossroad.transform.localPosition = position.First * xOffset + position.Second * yOffset;
        newCrossroad.transform.localRotation = Quaternion.Euler(Vector3.zero);
        SetCrossroad(position.First, position.Second, newCrossroad.GetComponent<DungeonCrossroad>());
        Crossroad(position.First, position.Second).position = position;
        Crossroad(position.First, position.Second).xLength = xOffset;
        Crossroad(position.First, position.Second).yLength = yOffset;
        return newCrossroad;
    }

    GameObject AddRoad(int xPos1, int xPos2, int yPos1, int yPos2, RoadType rType) {
        GameObject newRoad = (GameObject)Instantiate(roadPrefab);
        newRoad.transform.parent = roadsContainer.transform;
        newRoad.transform.localPosition = (xPos1 + xPos2) / 2f * xOffset + (yPos1 + yPos2) / 2f * yOffset;
        // Roads touching the centre are moved. One with a nonzero x end is pushed out 5%, and a
        // vertical one is pulled halfway in. For example, (0,0)-(1,0) goes from (15.89,0,0) to
        // (16.68,0,0), and (0,0)-(0,1) goes from (-4.3,0,15.9) to (-2.15,0,7.95).
        if ((xPos1 == 0 && yPos1 == 0) || (xPos2 == 0 && yPos2 == 0)) {
            if (xPos1 != 0 || xPos2 != 0) {
                newRoad.transform.localPosition *= 1.05f;
            }
            else {
                newRoad.transform.localPosition *= 0.5f;
            }
        }
        DungeonRoad currentRoad = newRoad.GetComponent<DungeonRoad>();
        // Set registers the road on both crossroads, which GetRoadTo and the searches depend on;
        // the door is placed at the road's final world position.
        currentRoad.Set(Crossroad(xPos1, yPos1), Crossroad(xPos2, yPos2), rType);
        currentRoad.door = AddDoor(newRoad.transform.position, rType);
        return newRoad;
    }

    GameObject AddDoor(Vector3 pos, RoadType roadType) {
        GameObject newDoor = (GameObject)Instantiate(doorPrefab);
        newDoor.transform.parent = doorController.transform;
        newDoor.transform.position = pos;
        // Doors on vertical roads keep the prefab rotation, doors on horizontal roads turn 76
        // degrees about y; every door is narrowed to 0.7 in x.
        newDoor.transform.localRotation = Quaternion.Euler(0f, roadType == RoadType.Vertical ? 0 : 76, 0f);
        newDoor.transform.localScale = new Vector3(0.7f, 1f, 1f);
        doorController.AddDoor(newDoor);
        return newDoor;
    }

    /// <summary>
    /// Needs fullLongWay, fullShortWay, longWay and shortWay from a successful
    /// GenerateRandomDoubleRoot. Long-way lists always go first, and the path controller gets only
    /// the main ways, without dead-end branches.
    /// </summary>
    public void StartLevel() {
        var spawners1 = new List<DungeonSpawner>();
        var crossRoads1 = new List<DungeonCrossroad>();
        for (int i = 0; i < fullLongWay.Count; i++) {
            var cr = Crossroad(fullLongWay[i]);
            spawners1.Add(cr.GetComponent<DungeonSpawner>());
            crossRoads1.Add(cr);
        }
        var spawners2 = new List<DungeonSpawner>();
        var crossRoads2 = new List<DungeonCrossroad>();
        for (int i = 0; i < fullShortWay.Count; i++) {
            var cr = Crossroad(fullShortWay[i]);
            spawners2.Add(cr.GetComponent<DungeonSpawner>());
            crossRoads2.Add(cr);
        }
        GetComponent<DungeonSpawnerGenerator>().SetEnemiesInfoToSpawners(spawners1, spawners2);
        GetComponent<DungeonBarrelsGenerator>().PlaceBarrelsAtWays(crossRoads1, crossRoads2);
        DungeonPathController.current.SetWays(GetCrossroadsFromWay(longWay), GetCrossroadsFromWay(shortWay));
    }

    /// <summary>
    /// Randomised depth-first search with backtracking, where wayLength is the (min, max) number of
    /// steps still allowed. Reaching `to` succeeds only when min &lt;= 0 &lt;= max, so the target
    /// cannot be passed through early. The result runs from `to` back to `from`, because each level
    /// appends itself after its child succeeds; a request for 10..12 steps returns 11 to 13
    /// entries. Only Undefined roads to unvisited crossroads inside the limits are followed, and
    /// null means nothing fits.
    /// </summary>
    List<IntPair> GetRandomWay(IntPair from, IntPair to, IntPair wayLength, IntPair widthLimit, IntPair heightLimit) {
        if (wayLength.Second < 0) {
            return null;
        }
        if (from.IsEqualTo(to)) {
            return wayLength.First <= 0 && wayLength.Second >= 0 ? new List<IntPair>() { from } : null;
        }
        // Marks the current crossroad only for the duration of this call; both exits below clear
        // it, so visited is all false again after a top-level call and can be reused for the next
        // way.
        visited[from.First + levelWidth + 1, from.Second + levelHeight + 1] = true;
        DungeonCrossroad currentCrossroad = Crossroad(from.First, from.Second);
        var wayCandidates = new List<IntPair>();
        foreach (var road in currentCrossroad.roads) {
            var nextCrossroad = road.GetConnectedCrossroad(currentCrossroad);
            if (road.State == RoadState.Undefined &&
                !visited[nextCrossroad.position.First + levelWidth + 1, nextCrossroad.position.Second + levelHeight + 1]
                && nextCrossroad.position.IsInside(widthLimit, heightLimit)) {
                wayCandidates.Add(nextCrossroad.position);
            }
        }
        while (wayCandidates.Count > 0) {
            // Tries neighbours in random order and drops each one whose search fails, so the work
            // can grow exponentially with the remaining length.
            IntPair selectedCandidate = wayCandidates[Random.Range(0, wayCandidates.Count)];
            var way = GetRandomWay(selectedCandidate, to, new IntPair(wayLength.First - 1, wayLength.Second - 1), widthLimit, heightLimit);
            if (way != null) {
                visited[from.First + levelWidth + 1, from.Second + levelHeight + 1] = false;
                way.Add(from);
                return way;
            }
            wayCandidates.Remove(selectedCandidate);
        }
        visited[from.First + levelWidth + 1, from.Second + levelHeight + 1] = false;
        return null;
    }

    /// <summary>
    /// Walks a way from the start (last index) down to the centre, opening each road along it and
    /// scattering traps. It also settles the other roads of the crossroads it passes. Returns the
    /// way without its two ends, plus every dead-end branch added.
    /// </summary>
    List<IntPair> PlaceRoadsOnWay(List<IntPair> way, IntPair widthLimit, IntPair heightLimit, float deadlockProbabolity, IntPair trapsCount, bool lastWay = false) {
        var fullRoad = new List<IntPair>(way);
        // Centre and start are dropped, so no trap touches them and they are not returned.
        fullRoad.Remove(way[0]);
        fullRoad.Remove(way[way.Count - 1]);
        for (int i = way.Count - 1; i >= 0; i--) {
            var currentCrossroad = Crossroad(way[i]);
            if (i > 0) {
                var road = currentCrossroad.GetRoadTo(way[i - 1]);
                road.State = RoadState.Open;
                // Random.Range(0, i) gives 0..i-1, so a trap is tried with chance min(1,
                // remaining/i). With 6 left at i = 8 that is 75%, and once i <= remaining it is
                // certain; with none left it never fires.
                if (fullRoad.Contains(way[i]) && fullRoad.Contains(way[i - 1]) && (Random.Range(0, i) < trapsCount.Sum))
                    trapsCount = road.AddRandomTrap(trapsCount);
            }
            // && binds tighter than ||, so inner crossroads are always settled, and the start and
            // centre are settled too when lastWay is set; after the last way, no Undefined road
            // remains around any crossroad it passes.
            if (i < way.Count - 1 && i > 0 || lastWay) {
                foreach (var road in currentCrossroad.roads) {
                    if (road.State == RoadState.Undefined) {
                        // With probability deadlockProbabolity, an undecided road may open a
                        // one-step dead-end to an untouched neighbour that is inside the limits
                        // and off the way. That neighbour's other undecided roads are closed, so
                        // the branch ends there; otherwise the road is closed.
                        bool dontClose = Random.Range(0f, 1f) < deadlockProbabolity;
                        if (dontClose) {
                            var nextCrossroad = road.GetConnectedCrossroad(currentCrossroad);
                            if (nextCrossroad.IsVirgin() && nextCrossroad.position.IsInside(widthLimit, heightLimit) &&
                                nextCrossroad.position.FindInList(way) < 0) {
                                fullRoad.Add(nextCrossroad.position);
                                road.State = RoadState.Open;
                                foreach (var rd in nextCrossroad.roads) {
                                    if (rd.State == RoadState.Undefined) {
                                        rd.State = RoadState.Closed;
                                    }
                                }
                            }
                            else {
                                road.State = RoadState.Closed;
                            }
                        }
                        else {
                            road.State = RoadState.Closed;
                        }
                    }
                }
            }
        }
        return fullRoad;
    }

    /// <summary>
    /// Maps grid positions to their crossroads, keeping the order.
    /// </summary>
    List<DungeonCrossroad> GetCrossroadsFromWay(List<IntPair> way) {
        var res = new List<DungeonCrossroad>();
        for (int i = 0; i < way.Count; i++) res.Add(Crossroad(way[i]));
        return res;
    }

    /// <summary>
    /// A start on the vertical axis (x 0) confines the width to a random half, left or right, and
    /// other starts keep the full width; GetHeightLimitsForStart does the same for starts on the
    /// horizontal axis.
    /// </summary>
    IntPair GetWidthLimitsForStart(IntPair start) {
        if (start.First == 0) {
            return Random.Range(0, 2) == 0 ? new IntPair(-levelWidth, 0) : new IntPair(0, levelWidth);
        }
        else return new IntPair(-levelWidth, levelWidth);
    }

    IntPair GetHeightLimitsForStart(IntPair start) {
        if (start.Second == 0) {
            return Random.Range(0, 2) == 0 ? new IntPair(-levelHeight, 0) : new IntPair(0, levelHeight);
        }
        else return new IntPair(-levelHeight, levelHeight);
    }

    /// <summary>
    /// Needs PlaceCrossroadsAndRoads first. It picks one of the four starts and opens its closed
    /// link to the outer crossroad. It then builds the short way within half of the level and the
    /// long way across the full grid. The long search can use only roads the short way left
    /// Undefined, so apart from the start and centre it avoids the short way's crossroads and
    /// branches. Returns false and logs if either search fails; roads already opened or closed are
    /// not reset.
    /// </summary>
    public bool GenerateRandomDoubleRoot() {
        // Sized with the same one-cell margin as crossroads.
        visited = new bool[2 * levelWidth + 3, 2 * levelHeight + 3];
        int randomIndex = Random.Range(0, Starts.Length);
        var startInc = Starts[randomIndex].IncrementNonZeroValues();
        // Equals 1.025, so startPoint lies 2.5% beyond the outer crossroad's grid position.
        float infInfLen = 1f * 1.025f;
        startPoint = (xOffset * (float)startInc.First + yOffset * (float)startInc.Second) * infInfLen;
        Crossroad(Starts[randomIndex]).GetRoadTo(startInc).State = RoadState.Open;
        shortWay = GetRandomWay(Starts[randomIndex], new IntPair(0, 0), new IntPair(shortLength - shortDeviation, shortLength + shortDeviation), GetWidthLimitsForStart(Starts[randomIndex]), GetHeightLimitsForStart(Starts[randomIndex]));
        if (shortWay == null) {
            Log.e("Cannot Generate short way");
            return false;
        }
        fullShortWay = PlaceRoadsOnWay(shortWay, GetWidthLimitsForStart(Starts[randomIndex]), GetHeightLimitsForStart(Starts[randomIndex]), 0.25f, new IntPair(shortAxeCount, shortSpikesCount));
        longWay = GetRandomWay(Starts[randomIndex], new IntPair(0, 0), new IntPair(longLength - longDeviation, longLength + longDeviation),
            new IntPair(-levelWidth, levelWidth), new IntPair(-levelHeight, levelHeight));
        if (longWay == null) {
            Log.e("Cannot Generate long way");
            return false;
        }
        fullLongWay = PlaceRoadsOnWay(longWay, new IntPair(-levelWidth, levelWidth), new IntPair(-levelHeight, levelHeight), 0.35f, new IntPair(longAxeCount, longSpikesCount), true);
        return true;
    }
}
