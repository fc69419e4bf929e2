/*
 * Spawns loot pickups and animates them being thrown onto walkable ground. Prefabs load once into
 * static fields shared by every generator, and subclasses implement GenerateLoot.
 * BaseLootGeneration rolls a random drop and calls ThrowItem, which picks a reachable landing
 * spot. DoThrowItem then instantiates the prefab and tweens it along a three-point path.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LootGenerator : MonoBehaviour {

    public static GameObject bagPrefab;
    public static GameObject hpCrystalPrefab;
    public static GameObject mpCrystalPrefab;
    public static GameObject coinsPrefab;
    public static GameObject crystalPrefab;
    public static GameObject silverBagPrefab;
    protected GameObject[] lootPrefab;
    /// <summary>
    /// Filled by the first ThrowItem overload with each item lacking a CrystalController; the
    /// endpoint overload never adds to it.
    /// </summary>
    public static List<GameObject> all = new List<GameObject>();
    public int baseGold = 1;
    public int baseCrystal = 1;
    private static float coins_min_distance = 0.5f;
    private static float coins_max_distance = 1.5f;

    public abstract void GenerateLoot();

    protected virtual void Awake() {
        LoadPrefabs();
        // Coins sit at both index 0 and index 5.
        lootPrefab = new GameObject[] { 
            coinsPrefab, 
            hpCrystalPrefab, 
            mpCrystalPrefab, 
            bagPrefab, 
            crystalPrefab,
            coinsPrefab,
            silverBagPrefab
        };
    }

    public static void LoadPrefabs() {
        // Only bagPrefab is checked, so all six loads run together once while the static fields
        // stay set.
        if(bagPrefab == null) {
            bagPrefab = (GameObject) Resources.Load("LootBag");
            hpCrystalPrefab = (GameObject) Resources.Load("hpCrystal");
            mpCrystalPrefab = (GameObject) Resources.Load("mpCrystal");
            coinsPrefab = (GameObject) Resources.Load("coinsGO"); 
            crystalPrefab = (GameObject) Resources.Load("Diamond");
            silverBagPrefab = (GameObject) Resources.Load("LootBagSilver");
        }
    }

    public static void BaseLootGeneration(Vector3 startPosition) {
        LoadPrefabs();
        // Gives 0 to 99: 0-24 throws coins (25%), 25-34 an HP crystal, 35-44 an MP crystal, and
        // 45-99 drops nothing.
        int RandomValue = Random.Range(0, 100);
        if (RandomValue < 25) {
            ThrowItem(coinsPrefab, startPosition).GetComponent<CoinsController>();
            return;
        }
        if (RandomValue < 35) {
            ThrowItem(hpCrystalPrefab, startPosition);
            return;
        }
        if (RandomValue < 45) {
            ThrowItem(mpCrystalPrefab, startPosition);
        }
    }

    public static GameObject ThrowItem(GameObject prefab, Vector3 startPosition) {
        bool thrown = false;
        GameObject item = null;
        // Up to four random directions are tried; NavMesh.Raycast returns false when nothing
        // blocks the line to the end point, so that direction is used.
        for (int i = 0; i < 4; i++) {
            // Converts degrees to radians.
            float angle = (Random.Range(0f, 360f) * 0.01745329f);
            // A Random.value of 0.5 gives a distance of 1.0, midway between 0.5 and 1.5.
            float distance = Mathf.Lerp(coins_min_distance, coins_max_distance, Random.value);
            Vector3 direction = distance * new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
            Vector3 endPosition = startPosition + direction;
            NavMeshHit nmhit;
            if (!NavMesh.Raycast(startPosition, endPosition, out nmhit, Hero.Unit.navMeshAgent.walkableMask)) {
                item = DoThrowItem(prefab, startPosition, endPosition, distance);
                thrown = true;
                break;
            }
        }
        // If every attempt hit an edge, the item lands where it started.
        if (!thrown) {
            item = DoThrowItem(prefab, startPosition, startPosition, 0f);
        }
        if(item.GetComponent<CrystalController>() == null)
            all.Add(item);
        return item;
    }

    public static GameObject ThrowItem(GameObject prefab, Vector3 startPosition, Vector3 endPosition) {
        float distance = Mathf.Abs(Vector3.Distance(endPosition, startPosition));
        return DoThrowItem(prefab, startPosition, endPosition, distance);
    }

    private static GameObject DoThrowItem(GameObject prefab, Vector3 startPosition, Vector3 endPosition, float distance) {
        GameObject castedLootItemObject = Object.Instantiate(prefab, startPosition, Quaternion.identity) as GameObject;
        // A throwTime of zero falls back to the length of the child Animation's clip.
        float throwTime = castedLootItemObject.GetComponent<BaseLootItem>().throwTime;
        if (throwTime == 0f) {
            throwTime = castedLootItemObject.GetComponentInChildren<Animation>().clip.length;
        }
        float yOffset = 0f;
        Vector3 midPosition = new Vector3((startPosition.x + endPosition.x) / 2f, startPosition.y + yOffset, (startPosition.z + endPosition.z) / 2f);
        Vector3[] path = new Vector3[] { startPosition, midPosition, endPosition };
        iTween.MoveTo(castedLootItemObject, iTween.Hash(new object[] {
            "path", path,
            "movetopath", false,
            "time", throwTime,
            "easetype", iTween.EaseType.linear
        }));
        return castedLootItemObject;
    }

}
