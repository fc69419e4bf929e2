/*
 * Turns game actions such as purchases, crafting, skill upgrades, level starts and finishes, and
 * funds received into analytics events, sent to the GameAnalytics SDK and to Flurry. Most public
 * methods build a list of subcategories, join it to a category root with colons through EventName,
 * and send one design event. Methods that take a Funds value send one event per currency with a
 * positive amount. Most methods catch every exception and log it, so a failed event is dropped and
 * the game keeps running. The Flurry methods build a key/value dictionary instead, and
 * SendFlurryEvent adds hero details to it.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Types;
using Obravel.Logger;

/// <summary>
/// Stateless static helper: each call builds its event name from its arguments and a few static
/// game managers, and sends it right away.
/// </summary>
public class Statistics
{
    /// <summary>
    /// Category roots for the first segment of an event name. The purchase and receive roots are
    /// reused for every source, so the currency comes first in each name and the source comes after
    /// it.
    /// </summary>
    public const string PurchaseBusinessEvent = "Real Money Purchase";

    public const string GoldPurchase = "Gold Purchase";
    public const string CrystalsPurchase = "Crystals Purchase";
    public const string TeethPurchase = "Dragon's Teeth Purchase";

    public const string ExpReceive = "Experience Receive";
    public const string GoldReceive = "Gold Receive";
    public const string CrystalsReceive = "Crystals Receive";
    public const string TeethReceive = "Dragon's Teeth Receive";

    /// <summary>
    /// Callers pass these as actionType to AddUpgradeSkillEvent. Only an exact match with
    /// AbilityUpgrade adds the ability level segment.
    /// </summary>
    public const string AbilityUpgrade = "Upgrade";
    public const string AbilityUnlock = "Unlock";

    public const string FinishLevelProc = "Finish Level";

    private const string DARK_KNIGHT_RAID = "Dark Knight";
    private const string DRAGON_RAID = "Dragon";
    private const string BOSS_RAID = "Bosses";

    private const string DARKTOWER_RAID = "Dark Tower";
    
    private const string FREE_FUNDS = "Free Funds Receive";
    private const string PAID_FUNDS = "Paid Funds Receive";
    
    private const string DUNGEON = "Dungeon";

    /// <summary>
    /// Sends one GameAnalytics business event for a real-money purchase. The cart type is "Smart
    /// shopping" only for PromotionPurchase and "shop" for everything else. The item type is the
    /// ResourcesShopItemType name.
    /// </summary>
    public static void AddRealPurchaseEvent(RealMoneyPurchase purchaseType, ResourcesShopItemType info, string currency, int amount, string itemId)
    {
        try
        {
            var subcategories = new List<string> { purchaseType.ToString(), info.ToString() };

            var cartType = "shop";
            if (purchaseType == RealMoneyPurchase.PromotionPurchase)
                cartType = "Smart shopping";

            AddBusinessEvent(EventName(PurchaseBusinessEvent, subcategories), currency, amount, itemId, info.ToString(), cartType);
        }
        catch (Exception e)
        {
            Log.e("GA event {0} exception {1}", purchaseType.ToString(), e);
        }
    }

    /// <summary>
    /// Splits a shop price into up to three design events, one per currency with an amount above
    /// zero. A price of 100 gold and 5 crystals gives a Gold Purchase event with value 100 and a
    /// Crystals Purchase event with value 5. A zero or negative amount sends nothing.
    /// </summary>
    public static void AddShopEvent(InvBaseItem purchasedItem, Funds amount)
    {
        if (amount.Gold > 0)
            AddShopEvent(GoldPurchase, purchasedItem, amount.Gold);

        if (amount.Crystal > 0)
            AddShopEvent(CrystalsPurchase, purchasedItem, amount.Crystal);

        if (amount.Teeth > 0)
            AddShopEvent(TeethPurchase, purchasedItem, amount.Teeth);
    }

    /// <summary>
    /// Builds a name such as "Gold Purchase:Shop:Potion:&lt;Type&gt;:&lt;id16&gt;". Potions are
    /// grouped under "Potion" instead of their slot name. A null purchasedItem throws inside the
    /// try, so it is logged and nothing is sent.
    /// </summary>
    public static void AddShopEvent(string purchaseCurrency, InvBaseItem purchasedItem, float eventValue)
    {
        try
        {
            var subcategories = new List<string> { "Shop" };

            if (InvBaseItem.IsPotion(purchasedItem.id16))
                subcategories.Add("Potion");
            else
                subcategories.Add(purchasedItem.slot.ToString());

            subcategories.Add(purchasedItem.Type.ToString());
            subcategories.Add(purchasedItem.id16.ToString());

            AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
        }
        catch (Exception e)
        {
            Log.e("GA event Shop exception {0}", e);
        }
    }

    /// <summary>
    /// Not wrapped in a try block, unlike most senders here, so an exception from the SDK reaches
    /// the caller.
    /// </summary>
    public static void AddScreenOpenEvent(NPC.ScreenNames screen)
    {
        var subcategories = new List<string> { screen.ToString() };

        AddDesignEvent(EventName("OpenScreen", subcategories));
    }

    public static void AddNextMissionClickEvent()
    {
        AddDesignEvent("NextMission clicked");
    }

    public static void AddReturnClickEvent()
    {
        AddDesignEvent("Return clicked");
    }

    /// <summary>
    /// Same currency split as AddShopEvent, but each event is filed under the Craft subcategory.
    /// </summary>
    public static void AddCraftEvent(InvGameItem gameItem, Funds amount)
    {
        if (amount.Gold > 0)
            AddCraftEvent(GoldPurchase, gameItem, amount.Gold);

        if (amount.Crystal > 0)
            AddCraftEvent(CrystalsPurchase, gameItem, amount.Crystal);

        if (amount.Teeth > 0)
            AddCraftEvent(TeethPurchase, gameItem, amount.Teeth);
    }

    /// <summary>
    /// Path order is slot, craft level, base item type, base item id. A null baseItem throws, is
    /// logged, and no event is sent.
    /// </summary>
    private static void AddCraftEvent(string purchaseCurrency, InvGameItem gameItem, float eventValue)
    {
        try
        {
            var subcategories = new List<string> { "Craft" };

            subcategories.Add(gameItem.baseItem.slot.ToString());
            subcategories.Add(gameItem.CraftLevel.ToString());
            subcategories.Add(gameItem.baseItem.Type.ToString());
            subcategories.Add(gameItem.baseItemID.ToString());

            AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
        }
        catch (Exception e)
        {
            Log.e("GA event Craft exception {0}", e);
        }
    }

    /// <summary>
    /// One event per currency with a positive amount, the same split used by shop and craft events.
    /// </summary>
    public static void AddUpgradeSkillEvent(string actionType, HeroType heroType, AbilityType abilityType, int abilityLevel, Funds amount)
    {
        if (amount.Gold > 0)
            AddUpgradeSkillEvent(GoldPurchase, actionType, heroType, abilityType, abilityLevel, amount.Gold);

        if (amount.Crystal > 0)
            AddUpgradeSkillEvent(CrystalsPurchase, actionType, heroType, abilityType, abilityLevel, amount.Crystal);

        if (amount.Teeth > 0)
            AddUpgradeSkillEvent(TeethPurchase, actionType, heroType, abilityType, abilityLevel, amount.Teeth);
    }

    /// <summary>
    /// For an upgrade at level 7 paid in gold, the name is "Gold
    /// Purchase:Skill:Upgrade:07.AbilityLevel:&lt;Hero&gt;:&lt;Ability&gt;". Unlocks and any other
    /// action leave out the level segment. A null actionType throws on Equals and is logged.
    /// </summary>
    private static void AddUpgradeSkillEvent(string purchaseCurrency, string actionType, HeroType heroType, AbilityType abilityType,
                                            int abilityLevel, float eventValue)
    {
        try
        {
            var subcategories = new List<string>();
            subcategories.Add("Skill");
            subcategories.Add(actionType);

            if (actionType.Equals(AbilityUpgrade))
            {
                // D2 pads to at least two digits, so 7 becomes "07" and 123 stays "123". This
                // keeps levels one to ninety-nine sorting in text order.
                subcategories.Add(String.Format("{0:D2}.AbilityLevel", abilityLevel));
                subcategories.Add(heroType.ToString());
                subcategories.Add(abilityType.ToString());
            }
            else
            {
                subcategories.Add(heroType.ToString());
                subcategories.Add(abilityType.ToString());
            }

            AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
        }
        catch (Exception e)
        {
            Log.e("GA event Upgrade Skill exception {0}", e);
        }
    }

    /// <summary>
    /// The caller picks the currency root and the value; this method only adds the zero-padded hero
    /// level.
    /// </summary>
    public static void AddTavernEvent(string purchaseCurrency, int hireHeroLevel, float eventValue)
    {
        try
        {
            var subcategories = new List<string> { "Tavern Hire" };
            subcategories.Add(String.Format("{0:D2}.HeroLevel", hireHeroLevel));

            AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
        }
        catch (Exception e)
        {
            Log.e("GA event Tavern exception {0}", e);
        }
    }

    /// <summary>
    /// The revive count is zero-padded like the other numeric segments. For example, the third
    /// revive becomes "03.ReviveNumber".
    /// </summary>
    public static void AddReviveEvent(string purchaseCurrency, int reviveCount, float eventValue)
    {
        try
        {
            var subcategories = new List<string> { "Revive" };
            subcategories.Add(String.Format("{0:D2}.ReviveNumber", reviveCount));

            AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
        }
        catch (Exception e)
        {
            Log.e("GA event Revive exception {0}", e);
        }
    }

    /// <summary>
    /// Describes an entry fee. Tower progress is labelled by floor and every other progress type by
    /// level.
    /// </summary>
    public static void AddEntrance(LevelProgressType progressType, int info, Funds priceFunds)
    {
        try
        {
            var subcategories = new List<string> { "Entrance" };
            subcategories.Add(progressType.ToString());

            if(progressType == LevelProgressType.Tower)
                subcategories.Add(String.Format("{0:D2}.Floor", info));
            else
                subcategories.Add(String.Format("{0:D2}.Level", info));

            var purhchaseCurrency = "Error";
            float eventValue = 0.0f;
            // Each positive currency overwrites the one before it, so when more than one is set,
            // the last one checked wins (Teeth over Crystal over Gold). A price of 100 gold and 5
            // crystals is reported as Crystals Purchase with value 5.
            if (priceFunds.Gold > 0)
            {
                purhchaseCurrency = GoldPurchase;
                eventValue = priceFunds.Gold;
            }

            if (priceFunds.Crystal > 0)
            {
                purhchaseCurrency = CrystalsPurchase;
                eventValue = priceFunds.Crystal;
            }


            if (priceFunds.Teeth > 0)
            {
                purhchaseCurrency = TeethPurchase;
                eventValue = priceFunds.Teeth;
            }

            // A free entrance leaves eventValue at 0, so no event is sent and the placeholder
            // currency never reaches analytics.
            if (eventValue > 0)
            {
                AddDesignEvent(EventName(purhchaseCurrency, subcategories), eventValue);
            }
        }
        catch (Exception e)
        {
            Log.e("GA event Entrance exception {0}", e);
        }
    }

    /// <summary>
    /// info holds a level index, and it is cast to LevelProgressType only so the location can be
    /// looked up. For a SinglePlayer win at info 3 in a location that maps to Forest, the name is
    /// "Finish Level:SinglePlayer:01.Forest:03.Forest:Win", and a matching progression event goes
    /// to the SDK.
    /// </summary>
    public static void AddFinishLevelEvent(MissionType missionType, int info, bool result, float timeSpent)
    {
        try
        {
            var subcategories = new List<string> { missionType.ToString() };
            var levelProgressType = (LevelProgressType)info;
            switch (missionType)
            {
                case MissionType.SinglePlayer:
                    var loc = Common.GameParams.GetLocationType(levelProgressType);
                    subcategories.Add(GetTerritoryName(loc));
                    subcategories.Add(String.Format("{0:D2}.{1}", info, loc.ToString()));
                    // Only SinglePlayer finishes send a GameAnalytics progression event here. Its
                    // two levels are the territory name and the padded mission name, the same
                    // strings as in the design event path.
                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(result ? GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete : GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusFail, GetTerritoryName(loc), String.Format("{0:D2}.{1}", info, loc.ToString()));
                    break;
                // Tower finishes get only the padded floor number and no progression event. Any
                // other mission type gets just the mission type and the result.
                case MissionType.InfiniteTower:                 
                    subcategories.Add(String.Format("{0:D2}", info));
                    break;
                	default:
                  break;
            }

            subcategories.Add(result ? "Win" : "Lose");

            // The time is rounded to two decimals before it becomes the event value, so 61.237 is
            // sent as about 61.24.
            timeSpent = (float)Math.Round(timeSpent, 2);

            AddDesignEvent(EventName(FinishLevelProc, subcategories), timeSpent);
        }
        catch (Exception e)
        {
            Log.e("GA event Finish Level exception {0}", e);
        }
    }

    /// <summary>
    /// Raid finishes are filed under the Raid mission type name, with the boss level as a two-digit
    /// segment. They send both a progression event and a design event with the rounded time.
    /// </summary>
    public static void AddFinishRaidEvent(RaidType raidType, int bossLevel, bool result, float timeSpent)
    {
        try
        {
            var subcategories = new List<string> { MissionType.Raid.ToString() };

            subcategories.Add(raidType.ToString());

            subcategories.Add(String.Format("{0:D2}", bossLevel));

            subcategories.Add(result ? "Win" : "Lose");

            timeSpent = (float)Math.Round(timeSpent, 2);

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(result ? GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete : GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusFail, raidType.ToString(), String.Format("{0:D2}", bossLevel));
            AddDesignEvent(EventName(FinishLevelProc, subcategories), timeSpent);
        }
        catch (Exception e)
        {
            Log.e("GA event Finish Raid exception {0}", e);
        }
    }

    /// <summary>
    /// Dungeon finishes follow the raid layout but start with the fixed Dungeon segment. The
    /// progression event uses the dungeon type and the padded level.
    /// </summary>
    public static void AddFinishDungeonEvent(DungeonType dungeonType, int dungeonLevel, bool result, float timeSpent)
    {
        try
        {
            var subcategories = new List<string> { DUNGEON };

            subcategories.Add(dungeonType.ToString());

            subcategories.Add(String.Format("{0:D2}", dungeonLevel));

            subcategories.Add(result ? "Win" : "Lose");

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(result ? GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete : GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusFail, dungeonType.ToString(), String.Format("{0:D2}", dungeonLevel));
            timeSpent = (float)Math.Round(timeSpent, 2);
            AddDesignEvent(EventName(FinishLevelProc, subcategories), timeSpent);
        }
        catch (Exception e)
        {
            Log.e("GA event Finish Raid exception {0}", e);
        }
    }

    /// <summary>
    /// Uses the same Finish Level root as finish events, but the path ends with the mode
    /// (SinglePlayer) or floor (InfiniteTower) instead of Win or Lose. The design event carries no
    /// value.
    /// </summary>
    public static void AddStartLevelEvent(MissionType missionType, int info, bool isHanSolo)
    {
        try
        {
            var subcategories = new List<string> { missionType.ToString() };
            var levelProgressType = (LevelProgressType)info;
            switch (missionType)
            {
                case MissionType.SinglePlayer:
                    var loc = Common.GameParams.GetLocationType(levelProgressType);
                    subcategories.Add(GetTerritoryName(loc));
                    subcategories.Add(String.Format("{0:D2}.{1}", info, loc.ToString()));
                    // The isHanSolo flag picks the mode segment: true becomes "Heroic Mode" and
                    // false becomes "Normal Mode".
                    subcategories.Add(isHanSolo ? "Heroic Mode" : "Normal Mode");

                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusStart, GetTerritoryName(loc), String.Format("{0:D2}.{1}", info, loc.ToString()));
                    break;
                case MissionType.InfiniteTower:
                    subcategories.Add(String.Format("{0:D2}", info));

                    // The tower start progression event uses a single level string, such as
                    // "InfiniteTower: 05", instead of a territory and mission pair.
                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusStart, string.Format("InfiniteTower: {0:D2}", info));
                    break;
                default:
                  break;
            }
            
            AddDesignEvent(EventName(FinishLevelProc, subcategories));
        }
        catch (Exception e)
        {
            Log.e("GA event Finish Raid exception {0}", e);
        }
    }

    public static void AddStartRaidEvent(RaidType raidType, int bossLevel)
    {
    }

    public static void AddStartDungeonEvent(DungeonType dungeonType, int dungeonLevel)
    {
    }

    /// <summary>
    /// Builds "Experience Receive:Quest:&lt;QuestType&gt;". A zero or negative exp sends nothing,
    /// although the name is still built.
    /// </summary>
    public static void AddQuestExpReceiveEvent(QuestType questType, int exp)
    {
        try
        {
            var subcategories = new List<string> { "Quest" };

            subcategories.Add(questType.ToString());

            if (exp > 0)
                AddDesignEvent(EventName(ExpReceive, subcategories), exp);
        }
        catch (Exception e)
        {
            Log.e("GA event Exp Receive exception {0}", e);
        }
    }

    /// <summary>
    /// missionNumber is cast to LevelProgressType only to look up its location. The padded number
    /// and the location name make the mission segment, for example "05.Desert".
    /// </summary>
    public static void AddMissionExpReceiveEvent(int missionNumber, int exp)
    {
        try
        {
            var subcategories = new List<string> { "Mission" };

            subcategories.Add(MissionType.SinglePlayer.ToString());

            var loc = GameParams.GetLocationType((LevelProgressType)missionNumber);
            subcategories.Add(GetTerritoryName(loc));

            subcategories.Add(String.Format("{0:D2}.{1}", missionNumber, loc.ToString()));

            if (exp > 0)
                AddDesignEvent(EventName(ExpReceive, subcategories), exp);
        }
        catch (Exception e)
        {
            Log.e("GA event Exp Receive exception {0}", e);
        }
    }

    /// <summary>
    /// Raid experience is filed under "Mission:Raid:&lt;RaidType&gt;:&lt;bossLevel&gt;" so that it
    /// sits beside mission experience in the same tree.
    /// </summary>
    public static void AddRaidExpReceiveEvent(RaidType raidType, int bossLevel, int exp)
    {
        try
        {
            var subcategories = new List<string> { "Mission" };

            subcategories.Add(MissionType.Raid.ToString());

            subcategories.Add(raidType.ToString());

            subcategories.Add(String.Format("{0:D2}", bossLevel));

            if (exp > 0)
                AddDesignEvent(EventName(ExpReceive, subcategories), exp);
        }
        catch (Exception e)
        {
            Log.e("GA event Exp Receive exception {0}", e);
        }
    }

    /// <summary>
    /// The event name is "Registration:" followed by the login kind name, with a value of 1.
    /// </summary>
    public static void AddRegistrationEvent(LoginInfoKind type)
    {
        try
        {
            AddDesignEvent("Registration:" + type.ToString(), 1);
        }
        catch(Exception e)
        {
            Log.e("GA event Registration exception {0}", e);
        }
    }

    /// <summary>
    /// The caller's string is sent as the whole design event name, with no value and no exception
    /// handling.
    /// </summary>
    public static void AddFunnelEvent(string name)
    {
        AddDesignEvent(name);
    }

    /// <summary>
    /// info is read differently for each source: quest type, level index, game event type, shop
    /// item type, slot type, or a plain number. Each source case below casts it accordingly.
    /// </summary>
    public static void AddFundsReceiveEvent(RewardSource source, int info, Funds funds)
    {
        try
        {
            var levelProgressType = (LevelProgressType) info;
            
            // For Mission rewards, a negative info is read as a special LevelProgressType. Two
            // values route to raid funds and two to dungeon funds. Any other negative value
            // returns without sending anything.
            if (source == RewardSource.Mission && info < 0)
            {
                if (levelProgressType == LevelProgressType.BrokenCastle)
                {
                    AddRaidFundsReceiveEvent(RaidType.Nazgul, funds);
                }
                else if (levelProgressType == LevelProgressType.Dragon)
                {
                    AddRaidFundsReceiveEvent(RaidType.Dragon, funds);
                }
                else if (levelProgressType == Common.Types.LevelProgressType.DungeonDesert)
                {
                    AddDungeonFundsReceiveEvent(Common.Types.DungeonType.Desert, funds);
                }
                else if (levelProgressType == Common.Types.LevelProgressType.DungeonSwamp)
                {
                    AddDungeonFundsReceiveEvent(Common.Types.DungeonType.Swamp, funds);
                }

                return;
            }

            var subcategories = new List<string>();
            
            // Only Promotion and ResourcePackage rewards count as paid funds; every other source
            // is filed as free.
            if (source == RewardSource.Promotion || source == RewardSource.ResourcePackage)
                subcategories.Add(PAID_FUNDS);
            else
                subcategories.Add(FREE_FUNDS);

            subcategories.Add(source.ToString());

            switch (source)
            {
                case RewardSource.Quest:
                    var questType = (QuestType)info;
                    subcategories.Add(questType.ToString());
                    break;
                case RewardSource.Mission:
                    // Mission rewards split into tower floors and story missions. Story missions
                    // get the territory and padded mission name, built the same way as in
                    // AddFinishLevelEvent.
                    if (levelProgressType == LevelProgressType.Tower)
                    {
                        subcategories.Add(MissionType.InfiniteTower.ToString());
                        subcategories.Add(String.Format("{0:D2}.Floor", info));
                    }
                    else
                    {
                        subcategories.Add(MissionType.SinglePlayer.ToString());
                        
                        var loc = Common.GameParams.GetLocationType((LevelProgressType)info);    
                        subcategories.Add(GetTerritoryName(loc));
                        
                        var missionName = String.Format("{0:D2}.{1}", info, loc.ToString());
                        subcategories.Add(missionName);
                    }

                    break;
                case RewardSource.Events:
                    // Casting through byte keeps only the low eight bits of info in the default
                    // unchecked context, so 300 would become 44 before the enum conversion.
                    var gameEventType = (GameEventType) ((byte)info);
                    subcategories.Add(gameEventType.ToString());                    
                    break;
                case RewardSource.Promotion:
                case RewardSource.ResourcePackage:
                    var item = (ResourcesShopItemType) ((byte) info);
                    subcategories.Add(item.ToString());
                    break;
                case RewardSource.Sell:
                    // A Sell reward uses info as a SlotType, so the sold slot name becomes the
                    // last segment.
                    subcategories.Add(((SlotType) info).ToString());
                    break;
                default:
                    // Sources not handled above get the raw number as their last segment.
                    subcategories.Add(info.ToString());
                    break;
            }

            ReceiveFunds(funds, subcategories);      
        }
        catch (Exception e)
        {
            Log.e("GA event Funds Receive exception {0}", e);
        }
    }

    /// <summary>
    /// The boss level comes from NetworkGameManager.Level when this is called, not from an
    /// argument. It is formatted from an already-converted string, so it appears as that text
    /// followed by ".BossLevel".
    /// </summary>
    private static void AddRaidFundsReceiveEvent(RaidType raidType, Funds funds)
    {
        try
        {
            var subcategories = new List<string>();

            subcategories.Add(FREE_FUNDS);


            subcategories.Add(RewardSource.Mission.ToString());

            subcategories.Add(MissionType.Raid.ToString());

            subcategories.Add(raidType.ToString());

            subcategories.Add(String.Format("{0:D2}.BossLevel", NetworkGameManager.Level.ToString()));

            ReceiveFunds(funds, subcategories);
        }
        catch (Exception e)
        {
            Log.e("GA event Raid Funds Receive exception {0}", e);
        }
    }

    private static void AddDungeonFundsReceiveEvent(DungeonType dungeonType, Funds funds)
    {
        try
        {
            var subcategories = new List<string>();

            
            subcategories.Add(FREE_FUNDS);


            subcategories.Add(RewardSource.Mission.ToString());

            subcategories.Add(DUNGEON);

            subcategories.Add(dungeonType.ToString());

            // The value sent is LevelDungeonGameManager.LevelNumber minus one, so a LevelNumber of
            // 5 is reported as "04.DungeonLevel".
            subcategories.Add(String.Format("{0:D2}.DungeonLevel", LevelDungeonGameManager.LevelNumber - 1));

            ReceiveFunds(funds, subcategories);
        }
        catch (Exception e)
        {
            Log.e("GA event Dungeon Funds Receive exception {0}", e);
        }
    }

    /// <summary>
    /// info is read by bonus type: a plain number for Daily and a PushNotificationType for Offline.
    /// Other bonus types add nothing after the bonus name.
    /// </summary>
    public static void AddBonusFundsReceiveEvent(BonusType bonusType, int info, Funds funds)
    {
        try
        {
            var subcategories = new List<string>();

            subcategories.Add("Free Funds Receive");

            subcategories.Add("Bonus");

            subcategories.Add(bonusType.ToString());

            switch (bonusType)
            {
                case BonusType.Daily:
                    subcategories.Add(info.ToString());
                    break;
                case BonusType.Offline:
                    subcategories.Add(((PushNotificationType)info).ToString());
                    break;
                default:
                    break;
            }

            ReceiveFunds(funds, subcategories);
        }
        catch (Exception e)
        {
            Log.e("GA event Registration exception {0}", e);
        }
    }

    /// <summary>
    /// Shared by all funds-receive paths. It sends one design event per currency with a positive
    /// amount, and every event shares the same subcategory path. A Funds value with all amounts
    /// zero sends nothing.
    /// </summary>
    private static void ReceiveFunds(Funds funds, List<string> subcategories)
    {
        if (funds.Gold > 0)
            AddDesignEvent(EventName(GoldReceive, subcategories), funds.Gold);

        if (funds.Crystal > 0)
            AddDesignEvent(EventName(CrystalsReceive, subcategories), funds.Crystal);

        if (funds.Teeth > 0)
            AddDesignEvent(EventName(TeethReceive, subcategories), funds.Teeth);
    }

    /// <summary>
    /// Maps a location to a numbered label, and the number prefix fixes the sort order in reports.
    /// Unmapped values fall back to a fixed prefix plus the enum name, so they still form their own
    /// segment.
    /// </summary>
    private static string GetTerritoryName(Common.Types.LocationType type)
    {
        switch (type)
        {
            case LocationType.Forest:
                return "01.Forest";
            case LocationType.Desert:
                return "02.Desert";
            case LocationType.Swamp:
                return "03.Swamp";
            case LocationType.Winter:
                return "04.Winter";
            case LocationType.InfiniteTower:
                return "100.InfiniteTower";
            case LocationType.Dungeon:
                return "101.Dungeon";
            case LocationType.Raid:
                return "102.Raid";
            default:
                return "Deafault." + type;
        }
    }

    /// <summary>
    /// keysValues is read as alternating keys and values. The loop stops before a lone last
    /// element, so an odd count drops it. A null value becomes an empty string, but a null key
    /// throws, and a duplicate key throws ArgumentException. Either exception is logged, and no
    /// event is sent.
    /// </summary>
    public static void AddFlurryEvent(string eventName, params object[] keysValues)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>(keysValues.Length);

        try
        {
            for (int i = 0; i < keysValues.Length - 1; i += 2)
            {
                string value = String.Empty;
                
                if ((i + 1 < keysValues.Length) && (keysValues[i + 1] != null))
                {
                    value = keysValues[i + 1].ToString();
                }

                string key = i < (keysValues.Length) ? keysValues[i].ToString() : String.Empty;

                dict.Add(key, value);
            }

            SendFlurryEvent(dict, eventName);
        }
        catch (Exception e)
        {
            Log.e("Flurry event exception {0}", e);
        }
    }

    /// <summary>
    /// Values may not be null here, because they are converted to strings directly. Funds keys are
    /// added after the caller's pairs, so a caller key named Gold, Crystal or DragonTeeth collides
    /// with a positive funds amount and the whole event is dropped.
    /// </summary>
    public static void AddFlurryFundsEvent(string eventName, Funds funds, params object[] keysValues)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>(keysValues.Length);
        
        try
        {
            for (int i = 0; i < keysValues.Length - 1; i += 2)
            {
                dict.Add(keysValues[i].ToString(), keysValues[i + 1].ToString());
            }
            
            if (funds.Gold > 0)
            {
                dict.Add("Gold", funds.Gold.ToString());
            }
            
            if (funds.Crystal > 0)
            {
                dict.Add("Crystal", funds.Crystal.ToString());
            }
            
            if (funds.Teeth > 0)
            {
                dict.Add("DragonTeeth", funds.Teeth.ToString());
            }

            SendFlurryEvent(dict, eventName);
        }
        catch (Exception e)
        {
            Log.e("Flurry event exception {0}", e);
        }
    }
    
    /// <summary>
    /// Hero details are attached only when the dictionary already has entries. An empty dictionary
    /// is logged by name alone. The extra keys also throw if a caller has already used HeroType,
    /// HeroLevel or MaxCharLevel.
    /// </summary>
    private static void SendFlurryEvent(Dictionary<string, string> dict, string eventName)
    {    
        if (dict.Count > 0)
        {
            dict.Add("HeroType", AccountState.CurrentHero.Type.ToString());
            dict.Add("HeroLevel", AccountState.CurrentHeroLevel.ToString());
            dict.Add("MaxCharLevel", AccountState.MaxCharacterLevel.ToString());

            FlurryAnalytics.Instance().LogEvent(eventName, dict, false);
        }
        else
        {
            FlurryAnalytics.Instance().LogEvent(eventName);
        }    
    }

    /// <summary>
    /// Joins the root and each segment with colons, so "Gold Purchase" and ["Shop", "Potion"] give
    /// "Gold Purchase:Shop:Potion". An empty list returns the root unchanged.
    /// </summary>
    private static string EventName(string category, List<string> subcategories)
    {
        foreach (var name in subcategories)
        {
            category += ":" + name;
        }

        return category;
    }

    /// <summary>
    /// Passes currency, amount, item type, item id and cart type to the SDK in that order; the item
    /// type comes before the item id, unlike in this method's parameter list.
    /// </summary>
    private static void AddBusinessEvent(string eventName, string currency, int amount, string itemId, string itemType, string cartType)
    {
        GameAnalyticsSDK.GameAnalytics.NewBusinessEvent(currency, amount, itemType, itemId, cartType);
    }

    /// <summary>
    /// The design event overloads with and without a value are the only places design events reach
    /// the SDK, so every event name in this class passes through one of them.
    /// </summary>
    private static void AddDesignEvent(string eventName, float eventValue)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, eventValue);
    }

    private static void AddDesignEvent(string eventName)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
    }
}
