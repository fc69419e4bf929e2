using System;
using System.Collections.Generic;
using System.Globalization;
using Common.Types;
using UnityEngine;

// The item list of the database object (what the scene holds in its serialized `items`), read from the text
// asset "InvDatabase": a header line, then one item a line, tab-separated:
// id16 name slot type quality minHeroLevel gold crystals teeth defaultItemOrCount iconName prefabName stats
// (stats as StatsSerialize writes them: "id,modifier,amount" joined by ':').
public partial class InvDatabase
{
    public const string ITEMS_ASSET = "InvDatabase";

    void Awake()
    {
        // the first database of the game stays for all scenes, as the Instance getter keeps it
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        if (items.Count == 0)
        {
            TextAsset asset = Resources.Load(ITEMS_ASSET, typeof(TextAsset)) as TextAsset;
            if (asset != null)
                items = ParseItems(asset.text);
        }
        // the server's game data, once a sync has saved some (Connection syncs it again after SyncStorage)
        if (Obravel.Storage.Storage.Version != 0)
            GetItemInfoWithStorage();
    }

    public List<InvBaseItem> ParseItems(string text)
    {
        var list = new List<InvBaseItem>();
        string[] lines = text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith("#"))
                continue;

            string[] f = line.Split('\t');
            var item = new InvBaseItem();
            item.id16 = int.Parse(f[0], CultureInfo.InvariantCulture);
            item.name = f[1];
            item.slot = (SlotType)Enum.Parse(typeof(SlotType), f[2]);
            item.type = (HeroType)Enum.Parse(typeof(HeroType), f[3]);
            item.quality = (QualityType)Enum.Parse(typeof(QualityType), f[4]);
            item.minHeroLevel = int.Parse(f[5], CultureInfo.InvariantCulture);
            item.gold = int.Parse(f[6], CultureInfo.InvariantCulture);
            item.crystals = int.Parse(f[7], CultureInfo.InvariantCulture);
            item.teeth = int.Parse(f[8], CultureInfo.InvariantCulture);
            item.defaultItemOrCount = int.Parse(f[9], CultureInfo.InvariantCulture);
            item.iconName = f[10];
            item.prefabName = f[11].Length == 0 ? null : f[11];
            item.stats = StatsDeserialize(f.Length > 12 ? f[12] : null);
            item.iconAtlas = iconAtlas;
            list.Add(item);
        }
        return list;
    }
}
