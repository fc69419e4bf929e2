/*
 * Defines a base item: its id, slot, stats, visuals and prices. Serialized lowercase fields hold
 * defaults, while the capitalized properties hold working values. SyncStorage fills those from
 * ItemHelper's item stats, or from the defaults when there are none. Name and description come
 * from the localization table keyed by the id. The attached model is loaded from Resources by slot
 * and hero type, and the buy price is computed once on first read.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using UnityEngine;
using Common;

// Defines base item information
[Serializable]
public class InvBaseItem
{
	public int id16;
    /// <summary>
    /// Copied into MinHeroLevel by SyncStorage only when ItemHelper has no stats for this item. The
    /// same holds for gold, crystals, quality and type.
    /// </summary>
    public int minHeroLevel = 1;

	public string name;
	
	public SlotType slot;
    public List<InvStat> stats = new List<InvStat>();	// Stats are generated at startup

	public Color color = Color.white;

	// BUY
	public int gold = 100;			// Price for 1 item
	public int crystals = 0;		// Price for 1 item
	public int teeth = 0;		// Price for 1 item

	public QualityType quality;
	public HeroType type = HeroType.Any;

    public string Name
    {
        get
        {
            return ItemName(id16);
        }
    }

    public static string ItemName(int id16)
    {
        // The id's decimal text is the key in the Inventory localization category, so id 12 uses
        // key 12.
        return Language.Get(id16.ToString(), "Inventory");
    }
    
    public string Description
    {
        get
        {
            // Uses the id followed by .d, e.g. 12.d. Returns null when the key is absent, so
            // InvGameItem falls back to other text.
            return Language.Has(id16 + ".d", "Inventory") ? Language.Get(id16 + ".d", "Inventory") : null;
        }
    }

    public int MinHeroLevel { get; set; }
	
	[HideInInspector] public UnityEngine.GameObject attachment;	// Weapon or armor appearance attached to the player

    public UnityEngine.GameObject Attachment
    {
        get
        {
            // Resolves in this order: the prefab named by prefabName. Then, if no attachment is
            // assigned and the item belongs to a specific hero, a default weapon, armor or wings
            // prefab. Otherwise it returns the assigned attachment, which may be null.
            UnityEngine.GameObject go = GetAttachment;
            if (go != null)
            {
                return go;
            }

            if (attachment == null)
            {
                if (slot == SlotType.Weapon || slot == SlotType.Armor || slot == SlotType.Wings)
                {
                    if (Type != HeroType.Any)
                    {
                        // For example, an Archer armor item with no prefab name loads the Archer
                        // armor folder followed by archer01_1.
                        return UnityEngine.Resources.Load(GetFolderBySlotHero(slot, Type) + GetDefaultPrefab(slot, Type)) as UnityEngine.GameObject;
                    }
                }
            }

            return attachment;
        }
    }
    
    private string GetFolderBySlotHero(SlotType s, HeroType h)
    {
        string folder = string.Empty;
        // Slots other than weapon, armor and wings get an empty folder, so names are resolved from
        // the Resources root.
        if (slot == SlotType.Weapon)
        {
            folder = InvItemHelper.WeaponFolderByHeroType(Type);
        }
        else if (slot == SlotType.Armor)
        {
            folder = InvItemHelper.ArmorFolderByHeroType(Type);
        }
        else if (slot == SlotType.Wings)
        {
            folder = InvItemHelper.WingsFolder();
        }

        return folder;
    }
    
    private string GetDefaultPrefab(SlotType s, HeroType h)
    {
        switch (s)
        {
            case SlotType.Armor:
                return DefaultArmor(h);
            case SlotType.Weapon:
                return DefaultWeapon(h);
            case SlotType.Wings:
                return DefaultWing(h);
            default:
                // Other slots, and hero types without a case in the helpers below, give an empty
                // name.
                return string.Empty;
        }
    }

    private static string DefaultWeapon(HeroType type)
    {
        switch (type)
        {
            case HeroType.SwordsMan:
                return "sword01_1";
            case HeroType.Archer:
                return "bow01_1";
            case HeroType.AxeMan:
                return "axe01_1";
            case HeroType.Mage:
                return "staff01_1";
        }
        return string.Empty;
    }
    
    private static string DefaultArmor(HeroType type)
    {
        switch (type)
        {
            case HeroType.SwordsMan:
                return "knight01_1";
            case HeroType.Archer:
                return "archer01_1";
            case HeroType.AxeMan:
                return "axeman01_1";
            case HeroType.Mage:
                return "wizard01_1";
        }
        return string.Empty;
    }
    
    private static string DefaultWing(HeroType type)
    {
        switch (type)
        {
            case HeroType.SwordsMan:
                return "SwordsManWings01";
            case HeroType.Archer:
                return "ArcherWings01";
            case HeroType.AxeMan:
                return "AxeManWings01";
            case HeroType.Mage:
                return "WizardWings01";
        }
        return string.Empty;
    }

    public UnityEngine.GameObject GetAttachment
    {
        get
        {
            // Any non-null prefab name is tried. Resources.Load returns null when nothing is at
            // that path, and Attachment then falls back.
            if (prefabName != null)
            {
                string folder = GetFolderBySlotHero(slot, Type);

                return UnityEngine.Resources.Load(folder + prefabName) as UnityEngine.GameObject;
            }

            return null;
        }
    }

    public int Gold { get; set; }

    public int Crystals { get; set; }
    
    public int Teeth { get; set; }

    public HeroType Type { get; set; }
    
    public QualityType Quality { get; set; }

    private Funds _buyPrice;		// Calculated price
    public Funds BuyPrice
    {
        // Computed on first read from base price, default count, id, slot and quality, then kept.
        // Later changes to Gold, Crystals, Teeth or Quality do not update it.
        get { return _buyPrice ?? (_buyPrice = ItemHelper.BuyPrice(BasePrice, defaultItemOrCount, id16, slot, Quality)); }
    }

    public Funds BasePrice
    {
        // Builds a new Funds from the working price properties on each read.
        get { return new Funds(Gold, Crystals, Teeth); }
    }
    
    [UnityEngine.SerializeField] 
	public string prefabName;				    // Prefab placed on the player

	public string iconName = string.Empty;	    // Name of the icon to use for this item
	public UIAtlas iconAtlas;
    
    public int defaultItemOrCount = -1; //Default item level or count

    public bool Craftable
    {
        // Only armor and weapons are craftable, so only they use the packed craft data in
        // InvGameItem.
        get { return slot == SlotType.Armor || slot == SlotType.Weapon; }
    }
    
    public bool Rewrite(InvBaseItem item)
    {
        // Refuses an entry with a different id16 and returns false. Otherwise it copies the data
        // fields but leaves icon, prefab, color and attachment untouched.
        if (id16 != item.id16)
            return false;

        name = item.name;
        slot = item.slot;
        MinHeroLevel = item.MinHeroLevel;
        stats = item.stats;
        Gold = item.Gold;
        Crystals = item.Crystals;
        Teeth = item.Teeth;
        Type = item.Type;
        Quality = item.Quality;
        defaultItemOrCount = item.defaultItemOrCount;

        return true;
    }

    public static bool IsPotion(int baseId)
    {
        // Returns true only for a fixed set of six base ids.
        return (baseId == 22) || (baseId == 24) || (baseId == 25) || (baseId == 23) || (baseId == 26) || (baseId == 27);
    }

	public bool inactive = false;
    
    public void SyncStorage()
    {
        // Teeth are taken from the serialized field in both branches.
        Teeth = teeth;
        var itemStats = ItemHelper.GetItemStats(slot, id16);
        if (itemStats != null)
        {
            MinHeroLevel = itemStats.RequiredLevel;
            Gold = itemStats.GoldPrice;
            Crystals = itemStats.CrystalPrice;
            Quality = itemStats.Quality;
            Type = itemStats.Class;
            // Rebuilds the stat list with one Added stat per nonzero bonus, in the order damage,
            // armor, health, mana.
            stats.Clear();
            if (itemStats.DamageBonus != 0)
            {
                stats.Add(new InvStat(InvStat.Identifier.Damage, InvStat.Modifier.Added, itemStats.DamageBonus));
            }
            if (itemStats.ArmorBonus != 0)
            {
                stats.Add(new InvStat(InvStat.Identifier.Armor, InvStat.Modifier.Added, itemStats.ArmorBonus));
            }
            if (itemStats.HealthBonus != 0)
            {
                stats.Add(new InvStat(InvStat.Identifier.Health, InvStat.Modifier.Added, itemStats.HealthBonus));
            }
            if (itemStats.ManaBonus != 0)
            {
                stats.Add(new InvStat(InvStat.Identifier.Mana, InvStat.Modifier.Added, itemStats.ManaBonus));
            }
        }
        else
        {
            // Without ItemHelper stats the serialized defaults are copied, and the existing stat
            // list is left unchanged.
            Quality = quality;
            MinHeroLevel = minHeroLevel;
            Gold = gold;
            Crystals = crystals;
            Type = type;
        }
    }
}
