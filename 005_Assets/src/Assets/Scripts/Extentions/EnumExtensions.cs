/*
 * Static extension methods that turn game enums and values into display text, localization keys,
 * asset names, colors and rule checks. Hero data comes from five parallel arrays indexed by the
 * hero type's integer value, and element colors from two arrays indexed the same way by element,
 * so enum order and array order must match. Several checks depend on enum declaration order and
 * test an inclusive range between two members. Text lookups build keys from enum names or numbers
 * and pass them to Language, and NameColored chains GetElement, Color and Name into one tagged
 * string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common.Types;
using UnityEngine;
using Common;

public static class EnumExtensions
{
    private static Dictionary<String, int> gradePoints;

    #region Helper methods

    /// <summary>
    /// Builds the slash-separated hierarchy path by recursing up to the root, one call per level. A
    /// root named Root gives "/Root", and its child Arm gives "/Root/Arm".
    /// </summary>
    public static string GetPath(this Transform current)
    {
        if (current.parent == null)
        {
            return "/" + current.name;
        }
        return current.parent.GetPath() + "/" + current.name;
    }

    /// <summary>
    /// Appends the component's full type name to its transform's path, for example
    /// "/Root/Arm/UnityEngine.BoxCollider". Two components on one object get distinct paths only
    /// when their types differ.
    /// </summary>
    public static string GetPath(this Component component)
    {
        return component.transform.GetPath() + "/" + component.GetType().ToString();
    }

    /// <summary>
    /// Each of the three Is checks counts a currency as present only when it is strictly positive,
    /// so zero or negative amounts read as absent.
    /// </summary>
    public static bool IsGold(this Funds funds)
    {
        return funds.Gold > 0;
    }

    public static bool IsCrystal(this Funds funds)
    {
        return funds.Crystal > 0;
    }

    public static bool IsTeeth(this Funds funds)
    {
        return funds.Teeth > 0;
    }

    /// <summary>
    /// Shows a single currency, checking gold, then crystal, then teeth, and taking the first
    /// positive one. Gold 0, Crystal 5, Teeth 3 gives "€5". When none is positive the result is an
    /// empty string.
    /// </summary>
    public static string ToPriceStr(this Funds funds)
    {
        string priceStr = string.Empty;
        if (IsGold(funds))
        {
            priceStr = "$" + funds.Gold;
        }
        else if (IsCrystal(funds))
        {
            priceStr = "€" + funds.Crystal;
        }
        else if (IsTeeth(funds))
        {
            priceStr = "±" + funds.Teeth;
        }

        return priceStr;
    }

    /// <summary>
    /// Always lists all three amounts in a fixed order, zeros included. Gold 10, Crystal 0, Teeth 2
    /// gives "$10, €0, ±2".
    /// </summary>
    public static string ToPriceFullStr(this Funds funds)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("$").Append(funds.Gold);
        sb.Append(", ");
        sb.Append("€").Append(funds.Crystal);
        sb.Append(", ");
        sb.Append("±").Append(funds.Teeth);

        return sb.ToString();
    }

    /// <summary>
    /// Uses the same gold, crystal, teeth precedence as ToPriceStr, but with a letter suffix
    /// instead of a symbol. Gold 0, Crystal 0, Teeth 7 gives "7t", and the result is an empty
    /// string when nothing is positive.
    /// </summary>
    public static string ToPriceSimpleStr(this Funds funds)
    {
        string priceStr = string.Empty;
        if (IsGold(funds))
        {
            priceStr = funds.Gold + "g";
        }
        else if (IsCrystal(funds))
        {
            priceStr = funds.Crystal + "c";
        }
        else if (IsTeeth(funds))
        {
            priceStr = funds.Teeth + "t";
        }

        return priceStr;
    }

    #endregion

    #region Values definition

    // HeroType -> [AttackType, Element]
    private static string[] heroGameObjectsNames = new string[] { "SelectAxeMan", "SelectSwordMan", "SelectArcher", "SelectWizard", "FakeFakeFake", "SelectPandaren", "SelectDuelist", "SelectEngineer" };
    /// <summary>
    /// These arrays are parallel: position i describes the hero whose HeroType value is i. Each
    /// holds eight entries, so a new hero type needs an entry at the same position in every array.
    /// Values outside 0 to 7 throw IndexOutOfRangeException in the lookups below.
    /// </summary>
    private static string[] heroIconNames = new string[]        { "axeman_icon", "swordman_icon", "archer_icon", "wizzard_icon", "fake_icon", "avatar_pandaren", "avatar_duelist", "avatar_engineer" };
    private static string[] heroSpriteNames = new string[]      { "char1", "char2", "char3", "char4", "char5", "char6", "char7", "char8" };
    private static Element[] heroElements = new Element[]        { Element.Earth, Element.Fire, Element.Wind, Element.Water, Element.Earth, Element.Wind, Element.Fire, Element.Earth };
    private static string[] heroAttackTypes = new string[]      { "Melee", "Melee", "Range", "Range", "Fake", "Melee", "Melee", "Range" };

    /// <summary>
    /// Hex color strings without a leading '#', indexed by the Element integer value. There are
    /// four entries, so only element values 0 to 3 resolve.
    /// </summary>
    private static string[] colors = new string[]                { "b5d617", "e45b1e", "85c5e6", "006282" };

    /// <summary>
    /// One start and one end hex string per element, indexed like colors. ElementGradientColors
    /// converts each pair to Color values.
    /// </summary>
    private static string[][] gradientColors = new string[][]
    {
        new string[] { "e7fd3f", "5aad00" },
        new string[] { "ffa878", "ff0c00" },
        new string[] { "dff4ff", "2f5161" },
        new string[] { "ffffff", "ffffff" },
    };

    /// <summary>
    /// Three hero types are rejected outright. Any other type is available unless AccountState
    /// reports it locked, and that account check runs only after the three type tests pass.
    /// </summary>
    public static bool IsAvailable(this HeroType val)
    {
        return val != HeroType.Duelist && val != HeroType.Engineer && val != HeroType.Pandaren && !AccountState.HeroIsLocked(val);
    }

    /// <summary>
    /// Returns a fixed label for four hero types and the enum name for the rest. Logger takes the
    /// first letter of this result, so AxeMan shows as "W".
    /// </summary>
    public static string GameType(this HeroType val)
    {
        switch (val)
        {
            case HeroType.AxeMan:
                return "Warrior";
            case HeroType.SwordsMan:
                return "Knight";
            case HeroType.Archer:
                return "Archer";
            case HeroType.Mage:
                return "Wizard";
            default:
                return val.ToString();
        }
    }

    /// <summary>
    /// The localization key is built from the enum name, so HeroType.Archer looks up "Type.Archer"
    /// with the "Hero" argument. Renaming an enum member changes its key.
    /// </summary>
    public static string Name(this HeroType val)
    {
        return Language.Get("Type." + val, "Hero");
    }

    public static string NameGenitive(this HeroType val)
    {
        return Language.Get("Type." + val + ".genitive", "Hero");
    }

    /// <summary>
    /// Wraps the localized name in the element's color tag and a closing "[-]" tag, which is the
    /// bracket color markup NGUI labels read.
    /// </summary>
    public static string NameColored(this HeroType val)
    {
        return "[" + GetElement(val).Color() + "]" + val.Name() + "[-]";
    }

    public static string Details(this HeroType val)
    {
        return Language.Get("Details." + val, "Hero");
    }

    /// <summary>
    /// Any has no scene object and returns null before the array is indexed. Other types search the
    /// scene by name with GameObject.Find, which returns null when no active object has that name.
    /// </summary>
    public static GameObject GameObject(this HeroType val)
    {
        if (val == HeroType.Any)
        {
            return null;
        }

        return UnityEngine.GameObject.Find(heroGameObjectsNames[(int)val]);
    }

    public static string IconSpriteName(this HeroType val)
    {
        return heroIconNames[(int)val];
    }

    public static string SpriteName(this HeroType val)
    {
        return heroSpriteNames[(int)val];
    }

    public static Element GetElement(this HeroType val)
    {
        return heroElements[(int)val];
    }

    /// <summary>
    /// Takes the attack type string for the hero and then localizes it, so an archer goes through
    /// "AttackType.Range".
    /// </summary>
    public static string AttackType(this HeroType val)
    {
        return Language.Get("AttackType." + heroAttackTypes[(int)val], "Hero");
    }

    // MobType

    public static string Name(this MobType val, bool plural = false)
    {
        // With plural true, the localized plural suffix is appended to the singular name;
        // otherwise nothing is added.
        return Language.Get("Mob." + val) + (plural ? Language.Get("General.PluralSuffix") : string.Empty);
    }

    /// <summary>
    /// Exactly four mob types count as raid bosses, and every other value returns false.
    /// </summary>
    public static bool IsRaidBoss(this MobType val)
    {
        return val == MobType.DragonBoss || val == MobType.FatNazgul || val == MobType.MegaNazgul || val == MobType.SlimNazgul;
    }

    // NPC

    public static string Name(this NpcType type)
    {
        // The key uses the NPC type's integer value, not its name, so a type with value 3 reads
        // "NPC:NPC.3.Name". Reordering the enum changes which text each NPC gets.
        return Language.Get(String.Format("NPC:NPC.{0}.Name", (int)type));
    }

    public static string Speciality(this NpcType type)
    {
        return Language.Get(String.Format("NPC:NPC.{0}.Speciality", (int)type));
    }

    /// <summary>
    /// Depends on NpcType declaration order. Any type whose value is greater than WeaponUpgrade is
    /// placed in the Castle, while WeaponUpgrade itself and everything declared before it is Home.
    /// </summary>
    public static LevelProgressType Location(this NpcType type)
    {
        return (int)type > (int)NpcType.WeaponUpgrade ? LevelProgressType.Castle : LevelProgressType.Home;
    }

    // Elements

    public static string Name(this Element val)
    {
        return Language.Get("Element." + val);
    }

    public static string NameColored(this Element val)
    {
        return "[" + val.Color() + "]" + val.Name() + "[-]";
    }

    public static string Color(this Element val)
    {
        return colors[(int)val];
    }

    /// <summary>
    /// Returns the stored array itself rather than a copy, so writing into the result alters the
    /// shared table for every later caller.
    /// </summary>
    public static string[] ElementGradientColorStrings(this Element val)
    {
        return gradientColors[(int)val];
    }

    /// <summary>
    /// Builds a new Color array of the same length and converts each hex string with
    /// StringHelper.HexToColor. Inside this method, the locals named gradientColors and colors hide
    /// the static tables with the same names.
    /// </summary>
    public static Color[] ElementGradientColors(this Element val)
    {
        string[] gradientColors = ElementGradientColorStrings(val);
        Color[] colors = new Color[gradientColors.Length];
        for (int a = 0; a < gradientColors.Length; a++)
        {
            colors[ a ] = StringHelper.HexToColor(gradientColors[ a ]);
        }
        return colors;
    }

    // InvStats.Identifier

    public static string Name(this InvStat.Identifier val)
    {
        return Language.Get("Stat." + val);
    }

    // Events

    public static string GetObjective(this GameEventType val)
    {
        // The Tower event has its own objective text. Other events format the generic objective
        // with the localized target name from GetTargetName.
        if (val == GameEventType.Tower)
        {
            return Language.Get("Screens:Events.Details.Objective.Tower");
        }
        return Language.GetFormatted("Screens:Events.Details.Objective", GetTargetName(val));
    }

    /// <summary>
    /// The Tower and DarkTower texts take only place and score. Every other event passes the target
    /// name as a third format argument, so the generic string can use three placeholders.
    /// </summary>
    public static string GetRewardDescription(this GameEventType val, int place, int score)
    {
        if (val == GameEventType.Tower)
        {
            return Language.GetFormatted("Screens:Events.Reward.Description.Tower", place, score);
        }
        else if (val == GameEventType.DarkTower)
        {
            return Language.GetFormatted("Screens:Events.Reward.Description.DarkTower", place, score);
        }
        return Language.GetFormatted("Screens:Events.Reward.Description", place, score, GetTargetName(val));
    }

    public static string GetTargetName(this GameEventType val)
    {
        // The key is "Screens:Events.Target." plus the enum name, so each event type needs its own
        // localization entry.
        return Language.Get("Screens:Events.Target." + val);
    }

    // Rating type

    public static string Name(this RatingType val)
    {
        return Language.Get("Ratings.Type." + val, "Screens");
    }

    // Quest types

    public static bool IsLocal(this QuestType val)
    {
        // Three quest types are local, and all others return false.
        return val == QuestType.ChangeLeader || val == QuestType.PurchaseQuest || val == QuestType.UpgradeItem;
    }

	public static bool IsFunScroll(this BaseItemType val)
	{
        // This range test and the ones below depend on enum declaration order. Each range is
        // inclusive at both ends and catches every member declared between its two bounds, so
        // inserting a member inside a range adds it to that group.
        return val >= BaseItemType.FireworkFunScroll && val <= BaseItemType.FireFartFunScroll;
	}

    public static bool IsGoldPromoPack(this ResourcesShopItemType val)
	{
        return val >= ResourcesShopItemType.GoldRush && val <= ResourcesShopItemType.GoldFever;
	}

    public static bool IsCrystalPromoPack(this ResourcesShopItemType val)
	{
        return val >= ResourcesShopItemType.CrystalMess && val <= ResourcesShopItemType.CrystalPower;
	}

    public static bool IsPotionPromoPack(this ResourcesShopItemType val)
	{
        return val >= ResourcesShopItemType.PotionsThirst && val <= ResourcesShopItemType.AlchemistsWonder;
	}

	public static bool IsGoldPack(this ResourcesShopItemType val)
	{
        return val >= ResourcesShopItemType.StackOfGold && val <= ResourcesShopItemType.ZeppelinOfGold;
	}

    public static bool IsCrystalPack(this ResourcesShopItemType val)
	{
        return val >= ResourcesShopItemType.StackOfCrystals && val <= ResourcesShopItemType.ZeppelinOfCrystals;
	}

    // Achievements

    public static string AchievementId(this AchievementType val)
    {
        // Maps each achievement tier to its string id. A type that is not listed gives null, so
        // callers must check before using the id.
        switch (val)
        {
            case AchievementType.KillMob1:
                return "grp.kill_mob_01";
            case AchievementType.KillMob2:
                return "grp.kill_mob_02";
            case AchievementType.KillMob3:
                return "grp.kill_mob_03";
            case AchievementType.KillMob4:
                return "grp.kill_mob_04";
            case AchievementType.KillMob5:
                return "grp.kill_mob_05";
            case AchievementType.KillMob6:
                return "grp.kill_mob_06";
            case AchievementType.KillMob7:
                return "grp.kill_mob_07";

            case AchievementType.Quests1:
                return "grp.quests_01";
            case AchievementType.Quests2:
                return "grp.quests_02";
            case AchievementType.Quests3:
                return "grp.quests_03";
            case AchievementType.Quests4:
                return "grp.quests_04";
            case AchievementType.Quests5:
                return "grp.quests_05";

            case AchievementType.Level1:
                return "grp.level_01";
            case AchievementType.Level2:
                return "grp.level_02";
            case AchievementType.Level3:
                return "grp.level_03";
            case AchievementType.Level4:
                return "grp.level_04";
            case AchievementType.Level5:
                return "grp.level_05";
            case AchievementType.Level6:
                return "grp.level_06";

            case AchievementType.Upgrade1:
                return "grp.upgrade_01";
            case AchievementType.Upgrade2:
                return "grp.upgrade_02";
            case AchievementType.Upgrade3:
                return "grp.upgrade_03";
            case AchievementType.Upgrade4:
                return "grp.upgrade_04";
            case AchievementType.Upgrade5:
                return "grp.upgrade_05";

            case AchievementType.Buddies1:
                return "grp.buddies_01";
            case AchievementType.Buddies2:
                return "grp.buddies_02";
            case AchievementType.Buddies3:
                return "grp.buddies_03";
            case AchievementType.Buddies4:
                return "grp.buddies_04";
            case AchievementType.Buddies5:
                return "grp.buddies_05";

            case AchievementType.Ability1:
                return "grp.ability_01";
            case AchievementType.Ability2:
                return "grp.ability_02";
            case AchievementType.Ability3:
                return "grp.ability_03";

            case AchievementType.Dragons1:
                return "grp.dragons_01";
            case AchievementType.Dragons2:
                return "grp.dragons_02";
            case AchievementType.Dragons3:
                return "grp.dragons_03";
            case AchievementType.Dragons4:
                return "grp.dragons_04";
            case AchievementType.Dragons5:
                return "grp.dragons_05";
            case AchievementType.Dragons6:
                return "grp.dragons_06";
            case AchievementType.Dragons7:
                return "grp.dragons_07";

            case AchievementType.Nazgulz1:
                return "grp.nazgulz_01";
            case AchievementType.Nazgulz2:
                return "grp.nazgulz_02";
            case AchievementType.Nazgulz3:
                return "grp.nazgulz_03";
            case AchievementType.Nazgulz4:
                return "grp.nazgulz_04";
            case AchievementType.Nazgulz5:
                return "grp.nazgulz_05";
            case AchievementType.Nazgulz6:
                return "grp.nazgulz_06";
            case AchievementType.Nazgulz7:
                return "grp.nazgulz_07";

            default:
                return null;
        }
    }

    public static bool AchievementAchieved(this AchievementType val, int amount)
    {
        // Compares a running count with the tier's threshold, inclusive. KillMob3 needs 5000, so
        // 4999 gives false and 5000 gives true. Unlisted types never count as achieved.
        switch (val)
        {
            case AchievementType.KillMob1:
                return amount >= 50;
            case AchievementType.KillMob2:
                return amount >= 500;
            case AchievementType.KillMob3:
                return amount >= 5000;
            case AchievementType.KillMob4:
                return amount >= 50000;
            case AchievementType.KillMob5:
                return amount >= 100000;
            case AchievementType.KillMob6:
                return amount >= 250000;
            case AchievementType.KillMob7:
                return amount >= 500000;

            case AchievementType.Quests1:
                return amount >= 10;
            case AchievementType.Quests2:
                return amount >= 50;
            case AchievementType.Quests3:
                return amount >= 500;
            case AchievementType.Quests4:
                return amount >= 1250;
            case AchievementType.Quests5:
                return amount >= 2500;

            case AchievementType.Level1:
                return amount >= 5;
            case AchievementType.Level2:
                return amount >= 10;
            case AchievementType.Level3:
                return amount >= 15;
            case AchievementType.Level4:
                return amount >= 20;
            case AchievementType.Level5:
                return amount >= 25;
            case AchievementType.Level6:
                return amount >= 30;

            case AchievementType.Upgrade1:
                return amount >= 1;
            case AchievementType.Upgrade2:
                return amount >= 10;
            case AchievementType.Upgrade3:
                return amount >= 50;
            case AchievementType.Upgrade4:
                return amount >= 150;
            case AchievementType.Upgrade5:
                return amount >= 300;

            case AchievementType.Buddies1:
                return amount >= 1;
            case AchievementType.Buddies2:
                return amount >= 10;
            case AchievementType.Buddies3:
                return amount >= 50;
            case AchievementType.Buddies4:
                return amount >= 250;
            case AchievementType.Buddies5:
                return amount >= 500;

            case AchievementType.Ability1:
                return amount >= 2;
            case AchievementType.Ability2:
                return amount >= 5;
            case AchievementType.Ability3:
                return amount >= 10;

            case AchievementType.Dragons1:
                return amount >= 1;
            case AchievementType.Dragons2:
                return amount >= 10;
            case AchievementType.Dragons3:
                return amount >= 50;
            case AchievementType.Dragons4:
                return amount >= 100;
            case AchievementType.Dragons5:
                return amount >= 250;
            case AchievementType.Dragons6:
                return amount >= 500;
            case AchievementType.Dragons7:
                return amount >= 1000;

            case AchievementType.Nazgulz1:
                return amount >= 1;
            case AchievementType.Nazgulz2:
                return amount >= 10;
            case AchievementType.Nazgulz3:
                return amount >= 50;
            case AchievementType.Nazgulz4:
                return amount >= 100;
            case AchievementType.Nazgulz5:
                return amount >= 250;
            case AchievementType.Nazgulz6:
                return amount >= 500;
            case AchievementType.Nazgulz7:
                return amount >= 1000;

            default:
                return false;
        }
    }

    // Leaderboards

    public static AchievementType[] ToAchievements(this RatingType val)
    {
        // Returns the tiers lowest first. CrystalMiners gets an empty array while any unlisted
        // rating gives null, so callers can tell an empty mapping from a missing one.
        switch (val)
        {
            case RatingType.MobKillers:
                return new[]{AchievementType.KillMob1, AchievementType.KillMob2, AchievementType.KillMob3, AchievementType.KillMob4, AchievementType.KillMob5, AchievementType.KillMob6, AchievementType.KillMob7};
            case RatingType.DragonKillers:
                return new[]{AchievementType.Dragons1, AchievementType.Dragons2, AchievementType.Dragons3, AchievementType.Dragons4, AchievementType.Dragons5, AchievementType.Dragons6, AchievementType.Dragons7};
            case RatingType.NazgulKillers:
                return new[]{AchievementType.Nazgulz1, AchievementType.Nazgulz2, AchievementType.Nazgulz3, AchievementType.Nazgulz4, AchievementType.Nazgulz5, AchievementType.Nazgulz6, AchievementType.Nazgulz7};
            case RatingType.CrystalMiners:
                return new AchievementType[0];
            default:
                return null;
        }
    }

    // Level
    public static DungeonType DungeonTypeFromLevelName(this string stringId)
    {
        // Matches the level name exactly and case-sensitively. Any other string, including a
        // differently cased name or null, maps to DungeonType.Invalid.
        switch (stringId)
        {
            case "DungeonDesert":
                return DungeonType.Desert;
            case "DungeonSwamp":
                return DungeonType.Swamp;
            default:
                return DungeonType.Invalid;
        }
    }

    public static Type GetKeyType(this LocalData.LocalDataKeys val)
    {
        // Tells which value type each stored key holds: the nine keys in the first group give bool
        // and the four in the second give int. Keys not listed give null.
        switch (val)
        {
            case LocalData.LocalDataKeys.SocialConnectBonusReceived:
            case LocalData.LocalDataKeys.FacebookFriendsRequested:
            case LocalData.LocalDataKeys.ForestTutorial:
            case LocalData.LocalDataKeys.HomeTutorial:
            case LocalData.LocalDataKeys.WelcomeNewShowed:
            case LocalData.LocalDataKeys.ForestLocationEnd:
            case LocalData.LocalDataKeys.DesertLocationEnd:
            case LocalData.LocalDataKeys.CraftTutorial:
            case LocalData.LocalDataKeys.SwampLocationEnd:
                return typeof(bool);

            case LocalData.LocalDataKeys.Quests:
            case LocalData.LocalDataKeys.Upgrades:
            case LocalData.LocalDataKeys.ScrollTutorials:
            case LocalData.LocalDataKeys.WelcomeNewCreateTime:
                return typeof(int);

            default:
                return null;
        }
    }

    #endregion

	#region Logger extensions

	/// <summary>
	/// Each tag is padded to ten characters so log lines stay aligned after the timestamp. Unknown
	/// levels fall back to "{UNKNOWN}:".
	/// </summary>
	public static string Type(this LevelType val)
	{
		switch (val)
		{	
		case LevelType.APP:
			return "{APP}    :";
			
		case LevelType.NET:
			return "{NET}    :";
			
		case LevelType.MONEY:
			return "{MONEY}  :";
			
		case LevelType.AUTH:
			return "{AUTH}   :";
			
		case LevelType.ACTION:
			return "{ACTION} :";
			
		case LevelType.SOCIAL:
			return "{SOCIAL} :";

		case LevelType.ERROR:
			return "{ERROR}  :";
			
		default:
			return "{UNKNOWN}:";
		}
	}

	public static string Symbol(this LogOperation val)
	{
		// Logger.WriteInfo skips this call for NONE, so "??" appears only for other operations not
		// listed here.
		switch (val)
		{
		case LogOperation.REQUEST:
			return ">>";

		case LogOperation.RESPONSE:
			return "<<";

		default:
			return "??";
		}
	}

	#endregion
}
