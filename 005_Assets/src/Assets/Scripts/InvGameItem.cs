/*
 * Represents one owned item: a uid, an equipped slot and one packed integer, tied to a base
 * definition that is fetched lazily from InvDatabase.Instance and cached. For craftable items the
 * integer encodes craft level, bonus and maximum level through CraftHelper. For other items it is
 * a stack count. Stats, descriptions, label colors and sell or upgrade prices come from the base
 * definition plus that integer. CompareTo orders items around the currently selected hero, and
 * static helpers convert Funds to and from pseudo-items that carry currency amounts.
 */
using Common.Helpers;
using Common.Models.AvatarChangeModels;
using Common.Models.CraftModels;
using Common.Models.Enums;
using Common.Models.PurchaseModels;
using Common.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Models.ConsumeModels;
using ObravelExtentionMethods;
using UnityEngine;
using Common;

// This class should only contain the information that actually gets saved
[Serializable]
public class InvGameItem : IComparable
{
    /// <summary>
    /// Only CommonInit advances this counter. Constructors that take a uid from their arguments or
    /// from response data leave it unchanged.
    /// </summary>
    private static long lastUid = 0;

    [HideInInspector] public long uid; // Game item id, distinguished from the base item ID
    [HideInInspector] public EquippedSlotType slot = EquippedSlotType.None;

    public bool Equiped
    {
        get { return slot != EquippedSlotType.None; }
    }

    private int itemLevelOrCount; // Item lvl or if Potion count

    public int ItemLevelOrCount
    {
        get { return itemLevelOrCount; }
    }

    public int Count
    {
        // Craftable items always count as 1, because the field holds packed craft data for them.
        // For the same reason the private setter ignores writes to them.
        get { return Craftable ? 1 : itemLevelOrCount; }
        private set { if (!Craftable) itemLevelOrCount = value; }
    }

    public int CraftLevel
    {
        get
        {
            if (!Craftable) return 0;
            int craftLevel, craftBonus, craftMaxLevel;
            // Each read unpacks all three craft values from itemLevelOrCount and returns one of
            // them.
            CraftHelper.CraftParamsFromItemLevel(itemLevelOrCount, out craftLevel, out craftBonus, out craftMaxLevel);
            return craftLevel;
        }
        private set
        {
            // Repacking reads the current bonus and max level first, so changing one value keeps
            // the other two.
            if (Craftable) CraftHelper.CraftParamsToItemLevel(value, CraftBonus, CraftMaxLevel, out itemLevelOrCount);
        }
    }

    public int CraftMaxLevel
    {
        get
        {
            if (!Craftable) return 0;
            int craftLevel, craftBonus, craftMaxLevel;
            CraftHelper.CraftParamsFromItemLevel(itemLevelOrCount, out craftLevel, out craftBonus, out craftMaxLevel);
            return craftMaxLevel;
        }
        private set
        {
            if (Craftable) CraftHelper.CraftParamsToItemLevel(CraftLevel, CraftBonus, value, out itemLevelOrCount);
        }
    }

    public int CraftBonus
    {
        get
        {
            if (!Craftable) return 0;
            int craftLevel, craftBonus, craftMaxLevel;
            CraftHelper.CraftParamsFromItemLevel(itemLevelOrCount, out craftLevel, out craftBonus, out craftMaxLevel);
            return craftBonus;
        }
        private set
        {
            if (Craftable) CraftHelper.CraftParamsToItemLevel(CraftLevel, value, CraftMaxLevel, out itemLevelOrCount);
        }
    }

    [SerializeField]
    private int mBaseItemID; // ID of the base item in the database

    public int baseItemID
    {
        get
        {
            return mBaseItemID;
        }
        set
        {
            mBaseItemID = value;
        }
    }

    // Returns the base item from the database
    public InvBaseItem baseItem
    {
        get
        {
            // A negative id is only logged, and the lookup still runs.
            if (baseItemID < 0)
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Bad get for base item: {0}", baseItemID);
            }
            // Only a non-null result is cached, so a failed lookup runs again, and GetItem logs it
            // again, on every access.
            if (mBaseItem == null)
            {
                mBaseItem = InvDatabase.Instance.GetItem(baseItemID);
            }
            return mBaseItem;
        }
    }

    public string name
    {
        get { return baseItem == null ? null : baseItem.Name; }
    }

    public string description
    {
        get
        {
            // Order of preference: a localized description, then gem text for gem slots, then a
            // list built from the computed stats.
            if (baseItem == null) return null;
            if (!string.IsNullOrEmpty(baseItem.Description)) return baseItem.Description;
            if (baseItem.slot == SlotType.Gem) return DescriptionForGems(baseItem);
            return GenerateDescription();
        }
    }

    private static string DescriptionForGems(InvBaseItem baseItem)
    {
        // Reuses the base id as a BaseItemType value to fetch the gem's success rate and stat
        // bonus for the localized template.
        var gemParams = CraftHelper.GetGemParams((BaseItemType)(short)baseItem.id16).Params;
        return Language.GetFormatted("Screens:GemList.Description", gemParams.SuccessRate, gemParams.StatBonus);
    }

    public Funds SellPrice
    {
        // Passes the raw packed value to ItemHelper, along with base price, quality and
        // craftability. That value is a count for stackables and craft data for craftables.
        get { return ItemHelper.SellFunds(baseItem.BasePrice, itemLevelOrCount, baseItem.Quality, baseItem.Craftable); }
    }

    public Funds GetUpgradePrice(InvGameItem gemItem)
    {
        // The price depends on the gem's base id, cast to BaseItemType, and on this item's base
        // price.
        return CraftHelper.GetFunds((BaseItemType)(short)gemItem.baseItemID, baseItem.BasePrice);
    }

    public string GenerateDescription(InvGameItem upgradeGem = null)
    {
        StringBuilder text = new StringBuilder();

        var calculatedStats = CalculateStats();
        // Passing the gem to this item's CalculateStats gives only the gem's percentage of each
        // base stat, which is shown in brackets after the matching stat. For example, base Damage
        // 20 with a gem bonus of 10 appends (+2).
        var upgradeStats = upgradeGem != null ? CalculateStats(upgradeGem) : null;

        // The following code displays items stats in the format of [stat]: [value], e.g. Damage: +14 Armor: +14
        for (int i = 0; i < calculatedStats.Count; i++)
        {
            InvStat.Identifier id = calculatedStats[i].id;
            float infoValue = calculatedStats[i].amount;

            // Wraps the value in the NGUI color tags [fbbc47]...[-]. Values of zero or more get an
            // explicit plus sign.
            text.AppendFormat("{0}: [fbbc47]{1}[-]", id.Name(), (infoValue >= 0 ? "+" : string.Empty) + InvStat.StatToString(id, infoValue));
            if (upgradeGem != null)
            {
                foreach (InvStat stat in upgradeStats)
                {
                    if (stat.id == id)
                    {
                        float upgValue = stat.amount;
                        text.AppendFormat("[f75047] ({0})[-]", (upgValue >= 0 ? "+" : string.Empty) + InvStat.StatToString(stat.id, upgValue));
                        break;
                    }
                }
            }

            // With fewer than three stats each goes on its own line, otherwise two stats share a line
            if (calculatedStats.Count < 3)
            {
                text.Append("\n");
            }
            else
            {
                // Even indexes are followed by three spaces and odd ones by a newline, so stats
                // pair up two per line. Five stats give the lines A B, C D and E.
                text.Append(((i % 2) == 0) ? "   " : "\n");
            }
        }
        if (text.Length > 0)
        {
            // Drops the final character: a trailing newline, or one of the three spaces after an
            // even-indexed last stat.
            text.Remove(text.Length - 1, 1);
        }
        return text.ToString();
    }

    public void SetItemLabelColorByQualityType(UILabel label)
    {
        SetItemLabelColorByQualityType(baseItem, label);
    }

    public static void SetItemLabelColorByQualityType(InvBaseItem baseItem, UILabel label)
    {
        // Each quality sets both label colors. Normal returns at once, so it skips the id override
        // and the black shadow set below.
        switch (baseItem.Quality)
        {
            case QualityType.Normal:
                label.color = new Color(254 / 255f, 160 / 255f, 26 / 255f);
                label.color01 = new Color(255 / 255f, 249 / 255f, 225 / 255f);
                return;
            case QualityType.Legendary:
                label.color = new Color(255 / 255f, 178 / 255f, 69 / 255f);
                label.color01 = new Color(255 / 255f, 67 / 255f, 1 / 255f);
                break;
            case QualityType.Crystal:
                label.color = new Color(31 / 255f, 255 / 255f, 255 / 255f);
                label.color01 = new Color(0 / 255f, 126 / 255f, 167 / 255f);
                break;
            case QualityType.Exclusive:
                label.color = new Color(232 / 255f, 146 / 255f, 240 / 255f);
                label.color01 = new Color(159 / 255f, 32 / 255f, 152 / 255f);
                break;
            case QualityType.Dungeon:
                label.color = new Color(232 / 255f, 1, 61 / 255f);
                label.color01 = new Color(102 / 255f, 173 / 255f, 0 / 255f);
                break;
        }

        // These two base ids get the Dungeon colors whatever their quality, except Normal, which
        // has already returned.
        if (baseItem.id16 == 33 || baseItem.id16 == 34)
        {
            label.color = new Color(232 / 255f, 1, 61 / 255f);
            label.color01 = new Color(102 / 255f, 173 / 255f, 0 / 255f);
        }

        label.effectStyle = UILabel.Effect.Shadow;
        label.effectDistance = new Vector2(0, 2f);
        label.effectColor = Color.black;
    }

    // Every new instance of InvGameItem must have a unique UID
    public InvGameItem(int id)
    {
        CommonInit(id);
    }

    public InvGameItem(long id, int typeid, EquippedSlotType slot, int level)
    {
        // Takes the uid as given and touches neither lastUid nor the database. The level is stored
        // raw in the packed field.
        uid = id;
        mBaseItemID = typeid;
        this.slot = slot;
        itemLevelOrCount = level;
    }

    public InvGameItem(ItemResponseData data)
    {
        uid = data.Id;
        mBaseItemID = (int) data.TypeId;
        slot = (EquippedSlotType) data.Slot;
        itemLevelOrCount = data.Level;
    }

    public InvGameItem(int id, int level)
    {
        CommonInit(id);
        // Overrides the default level or count that CommonInit read from the database.
        itemLevelOrCount = level;
    }

    private void CommonInit(int id)
    {
        // Uses a post-increment: the first locally created item gets uid 0, the next gets 1.
        uid = lastUid++;
        mBaseItemID = id;
        // Ids of zero or below skip the database, which lets currency pseudo-items with negative
        // ids be built without a base entry. Their value stays 0 until it is set.
        if (id > 0) itemLevelOrCount = baseItem.defaultItemOrCount;
    }

    public InvGameItem(InvBaseItem bi)
    {
        // Setting the cache first makes CommonInit use this object instead of searching
        // InvDatabase.
        mBaseItem = bi;
        CommonInit(bi.id16);
    }

    public InvGameItem(InvGameItem otherItem) : this(otherItem.baseItem)
    {
        // The copy keeps level and slot, but its uid comes from CommonInit, not from otherItem.
        itemLevelOrCount = otherItem.itemLevelOrCount;
        slot = otherItem.slot;
    }

    // If the object is not an InvGameItem, this will fail.
    public override bool Equals(object obj)
    {
        // Equality is by uid alone. Null gives false, and any argument that is not an InvGameItem
        // throws ArgumentException.
        if (obj == null) return false;
        InvGameItem objAsPart = obj as InvGameItem;
        if (objAsPart != null)
            return objAsPart.uid == uid;
        throw new ArgumentException("Object is not a GameItem");
    }

    public override int GetHashCode()
    {
        // Hashes the same uid that Equals compares, so dictionary and set lookups stay consistent.
        return uid.GetHashCode();
    }


    // Items must be sorted by class, equipped, level, price
    public int CompareTo(object obj)
    {
        // A null argument returns -1, and so does a non-item argument after an error is logged.
        if (obj == null) return -1;
        InvGameItem gameItem = obj as InvGameItem;
        if (gameItem == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "There is problem with sorting.");
            return -1;
        }

        // Uses the hero view's type, replaced by the inventory screen's selected hero type
        // whenever that screen exists.
        int hero = (byte)Hero.instance.heroView.Type;
        if (UIInventory.Instance != null)
        {
            hero = (byte)UIInventory.Instance.currentHeroType;
        }

        // Rotates type codes so the selected hero's items come first. With hero 2, type 2 gives 0,
        // type 3 gives 1 and type 1 gives 99, and smaller results sort earlier.
        int a0 = ((100 + (byte)baseItem.Type) - hero) % 100;
        int b0 = ((100 + (byte)gameItem.baseItem.Type) - hero) % 100;
        if (a0 != b0)
        {
            return a0 - b0;
        }

        // Within one hero group, equipped items come before unequipped ones.
        if (Equiped && !gameItem.Equiped) return -1;
        if (!Equiped && gameItem.Equiped) return 1;

        // Reversed operands put higher required levels first. The crystal and then gold buy prices
        // below are ordered the same way.
        int cmp = gameItem.baseItem.MinHeroLevel - baseItem.MinHeroLevel;
        if (cmp != 0) return cmp;

        var bPrice = gameItem.baseItem.BuyPrice;
        var aPrice = baseItem.BuyPrice;
        cmp = bPrice.Crystal - aPrice.Crystal;
        if (cmp != 0) return cmp;

        cmp = bPrice.Gold - aPrice.Gold;
        if (cmp != 0) return cmp;

        return 0;
    }

    private InvBaseItem mBaseItem;

    public bool Craftable
    {
        get 
        {
            bool craftable = false;
            // Needs a base definition and a non-negative id, so items with negative ids are not
            // craftable.
            if (baseItem != null && baseItemID >= 0)
            {
                craftable = baseItem.Craftable;
            }
            return craftable;
        } 
    }

    public void Craft(int addCraftBonus)
    {
        if (!Craftable)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Trying to craft not craftable item, id: {0}", baseItemID);
            return;
        }
        // Each property write unpacks and repacks itemLevelOrCount. Level rises by one, bonus by
        // addCraftBonus, and max level is kept.
        CraftLevel++;
        CraftBonus += addCraftBonus;
    }

    public static InvGameItem Create(int id, int countOrLevel = 0)
    {
        var item = new InvGameItem(id);
        // Overwrites the database default, even with 0 when countOrLevel is omitted.
        item.itemLevelOrCount = countOrLevel;
        return item;
    }

    public static IEnumerable<InvGameItem> CreateItems(Funds funds)
    {
        List<InvGameItem> items = new List<InvGameItem>();
        if (funds.Gold > 0)
        {
            // Each positive currency becomes a pseudo-item whose id marks the currency and whose
            // count holds the amount. CreateFunds reads these same ids back.
            items.Add(Create(-3000, funds.Gold));
        }
        if (funds.Crystal > 0)
        {
            items.Add(Create(-4000, funds.Crystal));
        }
        if (funds.Teeth > 0)
        {
            items.Add(Create(-7000, funds.Teeth));
        }
        return items;
    }

    public static Funds CreateFunds(IEnumerable<InvGameItem> items)
    {
        // Null input gives zero funds, and items with other ids are ignored. Amounts are summed,
        // so repeated currency items add up.
        Funds funds = new Funds(0, 0, 0);
        if (items != null)
        {
            foreach (var item in items)
            {
                if (item.baseItemID == -3000)
                {
                    funds += new Funds(item.Count, 0, 0);
                }
                else if (item.baseItemID == -4000)
                {
                    funds += new Funds(0, item.Count, 0);
                }
                else if (item.baseItemID == -7000)
                {
                    funds += new Funds(0, 0, item.Count);
                }
            }
        }
        return funds;
    }

    public List<InvStat> CalculateStats(InvGameItem upgradeGem = null)
    {
        List<InvStat> stats = new List<InvStat>();

        bool isUpgradeGemPresent = (upgradeGem != null);
        // The percentage comes from the item's own CraftBonus, or from the gem's StatBonus when a
        // gem is given. A bonus of 15 gives a multiplier of 0.15.
        int statBonus = (upgradeGem == null ? CraftBonus : CraftHelper.GetGemParams((BaseItemType)(short)upgradeGem.baseItemID).Params.StatBonus);
        float craftMult = statBonus * 0.01f;

        if (baseItem != null)
        {
            List<InvStat> baseStats = baseItem.stats;

            for (int i = 0, imax = baseStats.Count; i < imax; ++i)
            {
                InvStat inputStat = baseStats[i];
                // Without a gem each stat is base times (1 + multiplier), so 20 with 0.15 gives
                // 23. With a gem the base part is dropped and only the gem's share remains.
                float bonus = isUpgradeGemPresent ? 0 : inputStat.amount;
                bonus += craftMult * inputStat.amount;
                bool found = false;

                for (int b = 0; b < stats.Count; ++b)
                {
                    InvStat outputStat = stats[b];

                    // Stats that share an id are summed into one entry, which keeps the modifier
                    // of the first.
                    if (outputStat.id == inputStat.id)
                    {
                        outputStat.amount += bonus;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    InvStat newStat = new InvStat();
                    newStat.id = inputStat.id;
                    newStat.amount = bonus;
                    newStat.modifier = inputStat.modifier;
                    stats.Add(newStat);
                }
            }
        }
        return stats;
    }
}
