/*
 * Fills one enemy entry with its level for the mission and an avatar sprite named after the enemy
 * type. It logs an error when the atlas lacks that sprite but assigns the name anyway.
 */
using UnityEngine;
using Common.Types;
using Obravel.Logger;
using Common;

public class MissionEnemyController : MonoBehaviour {

	public UISprite avatar;
	public UILabel levelLabel;

	/// <summary>
	/// Takes the type from enemy details; the MobType overload below does the same from a bare
	/// type.
	/// </summary>
	public void Init(MissionDetails details, MissionDetails.EnemyDetails enemy)
	{
		levelLabel.text = Language.GetFormatted("Screens:MissionDetails.EnemyLevel", details.GetLevel(enemy.type));
		if (avatar.atlas.GetSprite(enemy.type.ToString()) == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No enemy sprite: {0}.", enemy.type);
		}
		avatar.spriteName = enemy.type.ToString();
	}

	public void Init(MissionDetails details, MobType enemyType)
	{
		levelLabel.text = Language.GetFormatted("Screens:MissionDetails.EnemyLevel", details.GetLevel(enemyType));
		if (avatar.atlas.GetSprite(enemyType.ToString()) == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No enemy sprite: {0}.", enemyType);
		}
		avatar.spriteName = enemyType.ToString();
	}
}
