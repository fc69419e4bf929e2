/*
 * Holds the crafting rules for gems applied to equipment: which hero each gem fits, its success
 * chance and stat bonus, and the gold cost of an upgrade. An item's craft state is packed into one
 * integer, the item level, which CraftParamsFromItemLevel and CraftParamsToItemLevel unpack and
 * repack. CanCraft checks the level cap and the hero match, and CraftLevel then rolls the gem's
 * success rate and writes the new packed level back. The gem table is filled once by the static
 * constructor and only read afterwards.
 */
#region

using System.Collections.Generic;
using Common.Types;
using Obravel.Common;
using Obravel.Extentions;

#endregion

namespace Common.Helpers
{
    public class CraftHelper
    {
        public const int DefaultLevel = 0;
        public const int DefaultCraftBonus = 0;
        public const int DefaultMaxCraftLevel = 5;
        /// <summary>
        /// One crystal counts as 400 gold when an item's buy price is turned into a craft cost.
        /// </summary>
        public const int CrystalToGoldRateForCraft = 400;
        public static SlotType[] CraftableSlots = {SlotType.Armor, SlotType.Weapon};

        private static readonly BaseGemParams BaseGem = new BaseGemParams(100, 20, 0, 0);

        /// <summary>
        /// Ten gem tiers in order: SuccessRate, StatBonus, then the two chest chances. Tier N of
        /// each hero uses entry N-1.
        /// </summary>
        private static readonly BaseGemParams[] BaseGemParamses =
        {
            new BaseGemParams(50, 10, 40, 0),
            new BaseGemParams(40, 15, 25, 0),
            new BaseGemParams(30, 20, 15, 0),
            new BaseGemParams(20, 25, 10, 0),
            new BaseGemParams(10, 30, 5, 0),
            new BaseGemParams(100, 15, 2, 66),
            new BaseGemParams(100, 20, 1.5f, 24),
            new BaseGemParams(100, 25, 0.75f, 6),
            new BaseGemParams(100, 30, 0.5f, 3),
            new BaseGemParams(100, 40, 0.25f, 1)
        };

        private static readonly Dictionary<BaseItemType, GemParams> GemsSettings =
            new Dictionary<BaseItemType, GemParams>
            {
                {BaseItemType.GemTutorial, new GemParams(HeroType.Any, BaseGem)}
            };

        /// <summary>
        /// Each loop steps the enum value by one, so it relies on the ten gems of a hero having
        /// consecutive values. The index i restarts at 0 for every hero. Dictionary.Add throws if a
        /// key is already present, including GemTutorial.
        /// </summary>
        static CraftHelper()
        {
            int i = 0;
            for (BaseItemType typeId = BaseItemType.GemSwordsMan1; typeId <= BaseItemType.GemSwordsMan10; typeId++, i++)
                GemsSettings.Add(typeId, new GemParams(HeroType.SwordsMan, BaseGemParamses[i]));

            i = 0;
            for (BaseItemType typeId = BaseItemType.GemAxeMan1; typeId <= BaseItemType.GemAxeMan10; typeId++, i++)
                GemsSettings.Add(typeId, new GemParams(HeroType.AxeMan, BaseGemParamses[i]));

            i = 0;
            for (BaseItemType typeId = BaseItemType.GemArcher1; typeId <= BaseItemType.GemArcher10; typeId++, i++)
                GemsSettings.Add(typeId, new GemParams(HeroType.Archer, BaseGemParamses[i]));

            i = 0;
            for (BaseItemType typeId = BaseItemType.GemWizard1; typeId <= BaseItemType.GemWizard10; typeId++, i++)
                GemsSettings.Add(typeId, new GemParams(HeroType.Mage, BaseGemParamses[i]));
        }

        /// <summary>
        /// Returns null for an item type that is not a gem.
        /// </summary>
        public static GemParams GetGemParams(BaseItemType baseItemType)
        {
            return GemsSettings.TryGetValue(baseItemType, out GemParams gemParams) ? gemParams : null;
        }

        /// <summary>
        /// The tutorial gem and unknown types cost nothing. Other gems charge their own StatBonus
        /// as a percent of the item's price.
        /// </summary>
        public static Funds GetFunds(BaseItemType baseItemType, Funds buyItemFunds)
        {
            if (baseItemType == BaseItemType.GemTutorial)
                return new Funds(0, 0, 0);

            GemParams gemParams = GetGemParams(baseItemType);
            return gemParams != null ? GetFunds(gemParams.Params.StatBonus, buyItemFunds) : new Funds(0, 0, 0);
        }

        /// <summary>
        /// The price is converted to gold, scaled by the percent, and returned as gold only.
        /// Example: 1000 gold and 2 crystals give 1800; at 20 percent that is 360 gold.
        /// </summary>
        public static Funds GetFunds(int upgradePercent, Funds buyItemFunds)
        {
            var tempPrice = (float) (buyItemFunds.Gold + buyItemFunds.Crystal * CrystalToGoldRateForCraft);
            tempPrice *= upgradePercent * 0.01f;
            return new Funds(DoubleExt.Round(tempPrice), 0, 0);
        }

        /// <summary>
        /// Uses the accumulated craft bonus as the percent, which is the summed price of every
        /// successful craft so far.
        /// </summary>
        public static Funds GetSumFundsByLevel(Funds buyItemFunds, int itemLevel)
        {
            CraftParamsFromItemLevel(itemLevel, out int craftLevel, out int craftBonus, out int craftMaxLevel);
            return GetFunds(craftBonus, buyItemFunds);
        }

        /// <summary>
        /// The item level is read as craftMaxLevel, craftLevel and craftBonus in base-1000 digits.
        /// Example: 5002035 gives bonus 35, level 2 and max 5. Each part must stay within 0 to 999
        /// to survive a round trip.
        /// </summary>
        public static void
            CraftParamsFromItemLevel(int itemLevel, out int craftLevel, out int craftBonus, out int craftMaxLevel)
        {
            craftBonus = itemLevel % 1000;
            int t = itemLevel / 1000;
            craftLevel = t % 1000;
            craftMaxLevel = t / 1000;
        }

        /// <summary>
        /// Inverse of CraftParamsFromItemLevel: (5, 2, 35) packs to 5002035.
        /// </summary>
        public static void CraftParamsToItemLevel(int craftLevel, int craftBonus, int craftMaxLevel, out int itemLevel)
        {
            itemLevel = ((craftMaxLevel * 1000) + craftLevel) * 1000 + craftBonus;
        }

        /// <summary>
        /// False once the craft level has reached the packed max level. A gem whose type is
        /// HeroType.Any fits every hero.
        /// </summary>
        public static bool CanCraft(int itemLevel, BaseItemType gemBaseItemType, HeroType heroType)
        {
            CraftParamsFromItemLevel(itemLevel, out int craftLevel, out _, out int craftMaxLevel);
            if (craftLevel >= craftMaxLevel)
                return false;

            GemParams gemParams = GetGemParams(gemBaseItemType);
            if (gemParams.Type != HeroType.Any && gemParams.Type != heroType)
                return false;

            return true;
        }

        /// <summary>
        /// Does not check the max level itself; that check is in CanCraft. A failed roll leaves
        /// itemLevel unchanged.
        /// </summary>
        public static bool CraftLevel(BaseItemType baseItemType, ref int itemLevel)
        {
            GemParams gemParams = GetGemParams(baseItemType);
            if (gemParams == null) return false;

            int rnd = CustomRandom.RandomRange(1, 101);
            // Success needs a roll no higher than SuccessRate, so a rate of 100 passes every roll
            // up to 100.
            if (rnd > gemParams.Params.SuccessRate) return false;

            CraftParamsFromItemLevel(itemLevel, out int craftLevel, out int craftBonus, out int craftMaxLevel);
            craftLevel++;
            craftBonus += gemParams.Params.StatBonus;
            CraftParamsToItemLevel(craftLevel, craftBonus, craftMaxLevel, out itemLevel);
            return true;
        }

        public class BaseGemParams
        {
            public BaseGemParams(int success, int bonus, float chestRegular, float chestCrystal)
            {
                SuccessRate = success;
                StatBonus = bonus;
                ChestChanceRegular = chestRegular;
                ChestChanceCrystal = chestCrystal;
            }

            public int SuccessRate { get; private set; }
            public int StatBonus { get; private set; }
            public float ChestChanceRegular { get; private set; }
            public float ChestChanceCrystal { get; private set; }
        }

        public class GemParams
        {
            public GemParams(HeroType heroType, BaseGemParams baseParams)
            {
                Type = heroType;
                Params = baseParams;
            }

            public HeroType Type { get; private set; }
            public BaseGemParams Params { get; private set; }
        }
    }
}
