using System;
using System.Collections.Generic;
using PelviMex.Xbox;

// The game's side of the Xbox Live plug-in (PelviMex.Xbox.XboxManager): whether the player is signed in
// and may play online, and the achievement list as the plug-in last fetched it.
public class XboxUnityManager : XboxManager
{
	public static Action<List<XBOXAchievement>> OnFetchedXboxAchievements;

	private static bool signedIn;
	private static bool canPlayMultiplayer = true;
	private static List<XBOXAchievement> achievements = new List<XBOXAchievement>();

	static XboxUnityManager()
	{
		SignedIntoXboxLIVE += (sender, args) => signedIn = true;
		SignedOut += (sender, args) => signedIn = false;
		CanPlayMultiplayerResponse += (sender, args) => canPlayMultiplayer = args.IsAble;
		FetchedXboxProfile += (sender, args) => { };
		ErrorOcurred += (sender, args) => Obravel.Logger.Log.w("[Xbox] {0}", args.ErrorString);
		UnlockedAchievement += (sender, args) => { };
		FetchedXboxAchievements += (sender, args) =>
		{
			achievements = args.AchList;
			if (OnFetchedXboxAchievements != null)
			{
				OnFetchedXboxAchievements(achievements);
			}
		};
	}

	public static bool IsSignedIn { get { return signedIn; } }

	public static new bool CanPlayMultiplayer { get { return canPlayMultiplayer; } }

	public static List<XBOXAchievement> Achievements { get { return achievements; } }

	public static XBOXAchievement GetAchievementById(uint id)
	{
		return achievements.Find(a => a.Id == id);
	}
}
