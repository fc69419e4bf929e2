/*
 * Gates NPC features behind minimum hero levels. Allow compares the current hero level with a
 * fixed table, and DeniedMessage builds the localized refusal that names the required level.
 */
using System.Text;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;
using Common;

public class FeaturesPermission : MonoBehaviour
{

    #region Constants, properties and fields

	private static Dictionary<NpcType, int> permissions = new Dictionary<NpcType, int>()
	{
        {NpcType.Tavern, 3},
        {NpcType.SkillUpgrade, 8},
        {NpcType.WeaponUpgrade, 7},
        {NpcType.CastleWeaponSmith, 7},
	};

	#endregion
	
	#region Methods

	public static bool Allow(NpcType type)
	{
        // Types absent from the table are always allowed. SkillUpgrade needs level 8, so a level 7
        // hero is refused.
        int level = AccountState.CurrentHeroLevel;
		if (permissions.ContainsKey(type))
		{
			return (level >= permissions[type]);
		}
		return true;
	}

	public static string DeniedMessage(NpcType type, NPC.ScreenNames screenType = NPC.ScreenNames.Main)
	{
		StringBuilder sb = new StringBuilder("Hero:LevelDeny.", 3);
		// Only the four table types reach the final lookup. Any other type logs an error and
		// returns fixed English text, so permissions[type] is never read for a missing key.
		switch (type) 
		{
		case NpcType.Tavern:
			sb.Append("Tavern");
			break;
			
		case NpcType.SkillUpgrade:
			sb.Append("Skills");
			break;
			
		case NpcType.WeaponUpgrade:
			sb.Append("Craft");
			break;
			
        case NpcType.CastleWeaponSmith:
            sb.Append("Craft");
			break;
			
		default:
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find message for: {0}.", type);
			return "You will be able to use this feature later";
		}

		// The Main screen uses the base key; any other screen appends its name, as in
		// "Hero:LevelDeny.Craft.<screen>".
		if (screenType != NPC.ScreenNames.Main)
		{
			sb.Append("." + screenType);
		}
		return Language.GetFormatted(sb.ToString(), permissions[type]);
	}

	#endregion

}
