/*
 * Describes a shop promotion: its item type, the rewarded items with amounts, the hero type and
 * level range it targets, timing values and price. It is built either from explicit values or by
 * parsing "Key=Value" pairs separated by commas. ToString writes the same keys, with items as
 * "[id: amount]" groups inside square brackets. Price text, localized title and description, and
 * the bundled Funds are derived on read from Type, the stored price and ItemIds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obravel.Logger;

namespace Common.Types
{
    public class PromotionData
    {
        /// <summary>
        /// Raw price text; PriceString always passes it through PromotionManager together with Type
        /// rather than returning it directly.
        /// </summary>
        private readonly string _defaultPrice;

        public PromotionData(ResourcesShopItemType type, BaseItemIdLevel[] itemIds, int minLevel,
            int maxLevel, HeroType heroType, PromotionType promotionType, string price,
            int duration, int regenerationTime, DevicePlatformType platform = DevicePlatformType.None,
            Funds priceInFunds = null)
        {
            Type = type;
            ItemIds = itemIds;
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            HeroType = heroType;
            PromotionType = promotionType;
            DevicePlatform = platform;
            _defaultPrice = price;
            Duration = duration;
            RegenerationInterval = regenerationTime;
            // A null priceInFunds becomes an empty Funds, so this constructor never leaves
            // PriceInFunds null.
            PriceInFunds = priceInFunds ?? new Funds();
        }

        /// <summary>
        /// Shorthand for an unrestricted promotion: levels 1 to 255, any hero type and promotion
        /// type, and zero duration and regeneration interval.
        /// </summary>
        public PromotionData(ResourcesShopItemType type, BaseItemIdLevel[] itemIds, string price) :
            this(type, itemIds, 1, 255, HeroType.Any, PromotionType.Any, price, 0, 0, DevicePlatformType.None)
        { }

        public PromotionData(string s)
        {
            // Entries are split on commas only. Item groups are separated by brackets, not commas,
            // so "ItemIds=[[1: 5][2: 3]]" stays one entry. Each entry needs an '=' followed by a
            // value, or itemData[1] throws.
            string[] items = s.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string k in items)
            {
                string[] itemData = k.Split(new[] {'='}, StringSplitOptions.RemoveEmptyEntries);
                string key = itemData[0].Trim();
                string value = itemData[1].Trim();
                // Unknown keys, such as the Funds key that ToString writes, are skipped. Enum keys
                // throw on bad values, while integer keys keep their old value. This constructor
                // leaves PriceInFunds null and leaves any absent key at its default.
                switch (key)
                {
                    case "Type":
                        Type = (ResourcesShopItemType)Enum.Parse(typeof(ResourcesShopItemType), value);
                        break;
                    case "ItemIds":
                        ItemsFromString(value);
                        break;
                    case "MinLevel":
                        int minLevel;
                        if (int.TryParse(value, out minLevel))
                            MinLevel = minLevel;
                        break;
                    case "MaxLevel":
                        int maxLevel;
                        if (int.TryParse(value, out maxLevel))
                            MaxLevel = maxLevel;
                        break;
                    case "HeroType":
                        HeroType = (HeroType)Enum.Parse(typeof(HeroType), value);
                        break;
                    case "PromotionType":
                        PromotionType = (PromotionType)Enum.Parse(typeof(PromotionType), value);
                        break;
                    case "Price":
                        _defaultPrice = value;
                        break;
                    case "Duration":
                        int duration;
                        if (int.TryParse(value, out duration))
                            Duration = duration;
                        break;
                    case "RegenerationInterval":
                        int regen;
                        if (int.TryParse(value, out regen))
                            RegenerationInterval = regen;
                        break;
                }                
            }
        }

        public ResourcesShopItemType Type { get; private set; }

        public BaseItemIdLevel[] ItemIds { get; private set; }

        public int MinLevel { get; private set; }

        public int MaxLevel { get; private set; }

        public HeroType HeroType { get; private set; }

        public PromotionType PromotionType { get; private set; }

        public int Duration { get; private set; }

        public int RegenerationInterval { get; private set; }

        public DevicePlatformType DevicePlatform { get; private set; }

        public Funds PriceInFunds { get; private set; }

        /// <summary>
        /// When the promotion targets any hero type, CanUseForHero checks the level range against
        /// the highest hero level instead of the given hero's level.
        /// </summary>
        public bool IsByMaxHeroRange
        {
            get { return HeroType == HeroType.Any; }
        }
        
        public string PriceString
        {
            get { return PromotionManager.GetPromotionFullPrice(Type, _defaultPrice); }
        }

        public string Title
        {
            get
            {
                // MagePackage uses the starter pack texts. Other types build a key from the
                // numeric type code; for example, code 7 gives
                // "Screens:Promotions.Details.7.Title".
                if (Type == ResourcesShopItemType.MagePackage)
                    return Language.Get("Screens:Promotions.StarterPack.Title");
                return Language.Get(String.Format("Screens:Promotions.Details.{0}.Title", (byte)Type));
            }
        }

        public string Description
        {
            get
            {
                if (Type ==  ResourcesShopItemType.MagePackage)
                    return Language.Get("Screens:Promotions.StarterPack.Description");
                return Language.Get(String.Format("Screens:Promotions.Details.{0}.Description", (byte)Type));
            }
        }

        public float Price
        {
            get { return StringHelper.GetFloatFromCustomString(PriceString); }
        }
       
        public Funds Funds
        {
            get
            {
                // Only entries whose id equals Gold, Crystals or Teeth count. Their Level is used
                // as the amount of the matching resource, and all other items are left out.
                Funds retValue = new Funds();
                var baseItemTypes = new BaseItemType[] {BaseItemType.Gold, BaseItemType.Crystals, BaseItemType.Teeth};
                foreach (BaseItemType item in baseItemTypes)
                {
                    foreach (BaseItemIdLevel itemId in ItemIds)
                    {
                        if (itemId.BaseItemId == (short)item)
                        {
                            retValue.Set(GameParams.GetAmountTypeByBaseItemType(item), itemId.Level);
                        }
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// Example: with HeroType Any, range 10 to 20, heroLevel 5 and maxHeroLevel 15, the result
        /// is true, since only 15 is tested. A specific HeroType that differs from heroType always
        /// gives false.
        /// </summary>
        public bool CanUseForHero(HeroType heroType, int heroLevel, int maxHeroLevel)
        {
            if (HeroType != HeroType.Any && HeroType != heroType)
            {
                return false;
            }
            return IsByMaxHeroRange ? MinLevel <= maxHeroLevel && MaxLevel >= maxHeroLevel :
                MinLevel <= heroLevel && MaxLevel >= heroLevel;
        }

        public override string ToString()
        {
            return String.Format("Type={0}, ItemIds=[{1}], MinLevel={2}, MaxLevel={3}, HeroType={4}, PromotionType={5}, Price={6}, Duration={7}, RegenerationInterval={8}, Funds={9}",
                Type, ItemsToString(), MinLevel, MaxLevel, HeroType, PromotionType, PriceString, Duration, RegenerationInterval, Funds);
        }

        /// <summary>
        /// Writes each item as "[id: level]" with no separator between items. ToString adds the
        /// outer brackets that ItemsFromString strips.
        /// </summary>
        private string ItemsToString()
        {
            var sb = new StringBuilder();
            foreach (BaseItemIdLevel itemId in ItemIds)
            {
                sb.AppendFormat("[{0}: {1}]", itemId.BaseItemId, itemId.Level);
            }
            return sb.ToString();
        }

        private void ItemsFromString(string s)
        {
            List<BaseItemIdLevel> tempList = new List<BaseItemIdLevel>();
            // Drops two characters at each end, the outer bracket pair plus the first and last
            // item brackets. "[[1: 5][2: 3]]" becomes "1: 5][2: 3", which the bracket split turns
            // into "1: 5" and "2: 3".
            string replaced = s.Substring(2, s.Length - 4);
            string[] items = replaced.Split(new char[] {']', '['}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string idStr in items)
            {
                // Each group needs a ':' or idCount[1] throws. The amount must be an integer. The
                // id may be a number or a BaseItemType name such as "Gold", which is stored as its
                // numeric value. Groups that fail to parse are logged and skipped.
                string[] idCount = idStr.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                int count;
                if (int.TryParse(idCount[1].Trim(), out count))
                {
                    int id;
                    if (int.TryParse(idCount[0].Trim(), out id))
                    {
                        tempList.Add(new BaseItemIdLevel(id, count));
                    }
                    else
                    {
                        try
                        {
                            BaseItemType bit =(BaseItemType)Enum.Parse(typeof(BaseItemType), idCount[0].Trim());
                            id = (short) bit;
                            tempList.Add(new BaseItemIdLevel(id, count));
                        }
                        catch (Exception)
                        {
                            Log.e("ItemsFromString. Can't parse int key '{0}'", idCount[0].Trim());
                        }
                    }
                }
                else
                {
                    Log.e("ItemsFromString. Can't parse int value '{0}'", idCount[1].Trim());
                }
            }
            // Replaces ItemIds completely, so a repeated ItemIds key keeps only the last list.
            ItemIds = tempList.ToArray();
        }
    }
}
