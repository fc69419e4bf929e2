/*
 * Maps currency-like base item types to sprite names and localization keys for UI display. Both
 * methods handle the same six item types.
 */
using UnityEngine;
using Obravel.Logger;

public class ItemUISetter : MonoBehaviour
{
	private const string SPRITE_GOLD = "gold";
	private const string SPRITE_CRYSTAL = "crystals";
	private const string SPRITE_TEETH = "dr_tooth";
	private const string SPRITE_EXP = "xp";
	private const string SPRITE_SCORE = "score";
	private const string SPRITE_REPUTATION = "glory";

	private const string LANG_KEY_GOLD = "Gold";
	private const string LANG_KEY_CRYSTAL = "Crystal";
	private const string LANG_KEY_TEETH = "Teeth";
	private const string LANG_KEY_EXP = "XP";
	private const string LANG_KEY_SCORE = "Glory";
	private const string LANG_KEY_REPUTATION = "Score";

	public static bool SetSpriteImage(InvGameItem item, UISprite icon)
	{
		bool ret = true;
		// Casts baseItemID through short to the enum. For any other type the sprite is left
		// untouched and false is returned, so the caller can set the icon some other way.
		switch ((Common.Types.BaseItemType)(short)item.baseItemID)
		{
		case Common.Types.BaseItemType.Gold:
			icon.spriteName = SPRITE_GOLD;
			break;
			
		case Common.Types.BaseItemType.Crystals:
			icon.spriteName = SPRITE_CRYSTAL;
			break;
			
		case Common.Types.BaseItemType.Teeth:
			icon.spriteName = SPRITE_TEETH;
			break;
			
		case Common.Types.BaseItemType.Experience:
			icon.spriteName = SPRITE_EXP;
			break;
			
		case Common.Types.BaseItemType.Score:
			icon.spriteName = SPRITE_SCORE;
			break;
			
		case Common.Types.BaseItemType.Reputation:
			icon.spriteName = SPRITE_REPUTATION;
			break;
			
		default:
			ret = false;
			break;
		}
		return ret;
	}

	public static string GetLangKey(Common.Types.BaseItemType type)
	{
		// For a type without a key, logs a warning and returns null, so callers must handle null.
		switch (type)
		{
		case Common.Types.BaseItemType.Gold:
			return LANG_KEY_GOLD;
			
		case Common.Types.BaseItemType.Crystals:
			return LANG_KEY_CRYSTAL;
			
		case Common.Types.BaseItemType.Teeth:
			return LANG_KEY_TEETH;
			
		case Common.Types.BaseItemType.Experience:
			return LANG_KEY_EXP;
			
		case Common.Types.BaseItemType.Score:
			return LANG_KEY_SCORE;
			
		case Common.Types.BaseItemType.Reputation:
			return LANG_KEY_REPUTATION;
			
		default:
			Log.w("Can't find lnaguage key for: {0}", type);
			break;
		}
		return null;
	}
}
