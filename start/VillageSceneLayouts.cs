// Unity's part of the village, dungeon and tower scenes (A7/A8): the scene content a Unity scene file holds and
// the scene table cannot say. Each layout is the first script of its scene, so its Awake runs before the game
// scripts' Awake, as the scene's data is there before any script wakes (see OnlineSceneLayouts.cs).
using Common.Types;
using UnityEngine;

// HomeScene: the quest giver (the mage, tapped as "Mage") and the weapon smith ("WeaponSmith"), each with the
// screen it opens; the rescued NPCs the game manager shows or removes.
public class HomeSceneLayout : MonoBehaviour
{
    void Awake()
    {
        foreach (NPC npc in (NPC[])FindObjectsOfType(typeof(NPC)))
        {
            if (npc is NPCWeaponSmith)
            {
                npc.npcType = NpcType.WeaponUpgrade;
                npc.screenName = NPC.ScreenNames.CraftSelectMenu;
                npc.gameObject.name = "WeaponSmith";
            }
            else
            {
                npc.npcType = NpcType.Mage;
                npc.screenName = NPC.ScreenNames.Quests;
                npc.gameObject.name = "Mage";
            }
        }
        HomeGameManager manager = (HomeGameManager)FindObjectOfType(typeof(HomeGameManager));
        if (manager != null)
        {
            manager.family = new[] { new GameObject("Father"), new GameObject("Wife"), new GameObject("Kid") };
        }
    }
}

// LevelDungeon1 (desert) and LevelDungeon2 (swamp): the generator's grid and its crossroad, road and door prefabs.
public abstract class DungeonSceneLayout : MonoBehaviour
{
    protected abstract DungeonType Dungeon { get; }

    void Awake()
    {
        LevelDungeonGameManager.CurrentType = Dungeon;
        DungeonLevelGenerator generator = (DungeonLevelGenerator)FindObjectOfType(typeof(DungeonLevelGenerator));
        if (generator == null) return;
        generator.levelWidth = 2;
        generator.levelHeight = 2;
        generator.crossroadPrefab = Prefab("Crossroad", typeof(DungeonCrossroad));
        generator.roadPrefab = Prefab("Road", typeof(DungeonRoad));
        generator.doorPrefab = Prefab("Door", typeof(DoorTrigger));
        GameObject road = generator.roadPrefab;
        DungeonRoad r = road.GetComponent<DungeonRoad>();
        r.wallParent = Child(road, "Walls");
        r.door = Child(road, "Door");
        r.trapParent = Child(road, "Traps");
    }

    static GameObject Prefab(string name, System.Type script)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent(script);
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}

public class DesertDungeonLayout : DungeonSceneLayout { protected override DungeonType Dungeon { get { return DungeonType.Desert; } } }
public class SwampDungeonLayout : DungeonSceneLayout { protected override DungeonType Dungeon { get { return DungeonType.Swamp; } } }
