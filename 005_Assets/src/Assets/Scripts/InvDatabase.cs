/*
 * Keeps the base item definitions on a scene component and hands it out through a singleton that
 * is found lazily. Lookups by numeric id or by name scan the list in order. GetItemInfoWithStorage
 * refreshes each item's working values. SetDefaultVisual copies visuals from fixed template
 * entries onto another item. The remaining helpers turn an item into a Hashtable with single-byte
 * keys and turn a stat list into a compact string and back. The version counter is stored in
 * PlayerPrefs, not on the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Types;

/// <summary>
/// Item database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Database")]
[ExecuteInEditMode]
public partial class InvDatabase : MonoBehaviour
{
    public const string FILE_NAME = "Store.db";
    public const string URL = "https://cdn.example/store/database.db";

    public const float sellFactor = 0.5f; //Sell price is 50% of buy price

    private static InvDatabase instance = null;

    public int databaseID;

    public List<InvBaseItem> items = new List<InvBaseItem>();
    public UIAtlas iconAtlas;

    public static InvDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Takes the first active InvDatabase and marks its GameObject to survive scene
                // loads, so later reads return the cached object without searching again.
                instance = NGUITools.FindActive<InvDatabase>()[0];
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public static string PATH
    {
        // Points at the database file inside Unity's persistent data folder, e.g.
        // <persistentDataPath>/Store.db.
        get { return string.Empty + Application.persistentDataPath + "/" + FILE_NAME; }
    }

    public static int Version
    {
        get
        {
            // A missing key is written as 0 first, so the first read returns 0 and leaves the key
            // stored.
            if (!PlayerPrefs.HasKey("InvDatabaseVersion"))
            {
                Version = 0;
            }
            return PlayerPrefs.GetInt("InvDatabaseVersion");
        }
        set
        {
            PlayerPrefs.SetInt("InvDatabaseVersion", value);
        }
    }

    /// <summary>
    /// Retrieve the database item with the specified ID.
    /// </summary>

    public InvBaseItem GetItem(int id)
    {
        // Matches on id16, not on the list position. The first match wins, and a miss logs an
        // error and returns null.
        for (int i = 0, imax = items.Count; i < imax; ++i)
        {
            InvBaseItem item = items[i];
            if (item.id16 == id) return item;
        }
        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Item not found by id: {0}", id);
        return null;
    }

    /// <summary>
    /// Lookup the specified item's name and retrieve the matching database entry.
    /// </summary>

    public InvBaseItem FindByName(string exact)
    {
        for (int i = 0, imax = items.Count; i < imax; ++i)
        {
            InvBaseItem item = items[i];
            // Uses an exact, case-sensitive comparison on the serialized name. Unlike GetItem, a
            // miss returns null without logging.
            if (item.name == exact) return item;
        }
        return null;
    }

    public void GetItemInfoWithStorage()
    {
        foreach (var item in items)
        {
            item.SyncStorage();
        }
    }

    public void UpdateDataBase()
    {
    }

    public void SetDefaultVisual(ref InvBaseItem item)
    {
        InvBaseItem tmp = null;
        // Picks a template entry by hero type and slot. Combinations not listed leave tmp null,
        // and so does a template id missing from items, after GetItem logs it.
        switch (item.Type)
        {
            case HeroType.SwordsMan:
                if (item.slot == SlotType.Weapon) tmp = GetItem(1);
                else if (item.slot == SlotType.Armor) tmp = GetItem(6);
                break;
            case HeroType.Archer:
                if (item.slot == SlotType.Weapon) tmp = GetItem(2);
                else if (item.slot == SlotType.Armor) tmp = GetItem(5);
                break;
            case HeroType.AxeMan:
                if (item.slot == SlotType.Weapon) tmp = GetItem(3);
                else if (item.slot == SlotType.Armor) tmp = GetItem(7);
                break;
            case HeroType.Mage:
                if (item.slot == SlotType.Weapon) tmp = GetItem(444);
                else if (item.slot == SlotType.Armor) tmp = GetItem(440);
                break;
            case HeroType.Any:
                if (item.slot == SlotType.Ring) tmp = GetItem(4);
                break;
            default:
                break;
        }

        // Without a template the item keeps its own visuals. Otherwise only the icon name, prefab
        // name and atlas are copied.
        if (tmp == null) return;

        item.iconName = tmp.iconName;
        item.prefabName = tmp.prefabName;
        item.iconAtlas = tmp.iconAtlas;
    }

    public void ExportToFile()
    {
    }

    public List<InvBaseItem> ImportFromFile()
    {
        var list = new List<InvBaseItem>();
        return list;
    }

    // Store InvBaseItem fields in a Hashtable
    public Hashtable InvBaseItemSerializeInvBaseItem(InvBaseItem item)
    {
        Hashtable obj = new Hashtable();
        // Keys are single-byte codes and enum fields are narrowed to byte, so a reader must cast
        // them back the same way.
        obj.Add((byte)183, (byte)item.slot); // slot
        obj.Add((byte)172, item.MinHeroLevel); // minHeroLevel
        obj.Add((byte)192, item.Gold); // gold
        obj.Add((byte)191, item.Crystals); // crystals
        obj.Add((byte)83, item.Teeth); // teeth
        obj.Add((byte)184, item.id16); // id16
        obj.Add((byte)188, (byte)item.Type); // type
        obj.Add((byte)171, (byte)item.Quality); // quality
        obj.Add((byte)182, item.defaultItemOrCount); // defaultItemOrCount

        // stats
        obj.Add((byte)68, StatsSerialize(item.stats));

        obj.Add((byte)195, item.name); // name

        return obj;
    }

    /// <summary>
    /// Writes each stat as id,modifier,amount, with the enums as bytes, and joins stats with
    /// colons. Two stats give a string shaped like 3,0,14:5,1,2.5, and an empty list gives an empty
    /// string.
    /// </summary>
    string StatsSerialize(List<InvStat> stats)
    {
        string[] arr = new string[stats.Count];
        for (int i = 0; i < stats.Count; i++)
        {
            arr[i] = string.Format("{0},{1},{2}", (byte)stats[i].id, (byte)stats[i].modifier, stats[i].amount);
        }
        return string.Join(":", arr);
    }

    List<InvStat> StatsDeserialize(string stats)
    {
        // Null or empty input gives an empty list, matching what StatsSerialize writes when there
        // are no stats.
        if (string.IsNullOrEmpty(stats))
        {
            return new List<InvStat>();
        }

        var statsString = stats.Split(':');
        List<InvStat> list = new List<InvStat>(statsString.Length);
        for (int i = 0; i < statsString.Length; i++)
        {
            // Each colon-separated part needs three comma-separated fields. Fewer fields throw an
            // index error, and non-numeric fields make Parse throw, so the whole call fails.
            var statString = statsString[i].Split(',');
            InvStat stat = new InvStat();
            stat.id = (InvStat.Identifier)Byte.Parse(statString[0]);
            stat.modifier = (InvStat.Modifier)Byte.Parse(statString[1]);
            stat.amount = float.Parse(statString[2]);
            list.Add(stat);
        }
        return list;
    }
}
