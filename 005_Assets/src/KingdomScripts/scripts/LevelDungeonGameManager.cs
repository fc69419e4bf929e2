/*
 * Runs a dungeon level: StartDungeon builds a random layout, places the hero at its start point,
 * starts the level, removes unreachable crossroads and seeds the loot counters. Static properties
 * keep per-type dungeon progress, indexed by the byte value of the current DungeonType, and derive
 * mob level, delay and restart price from it. SendResult reports the run to the server, and the
 * response replaces the stored progress before items are read and the achievement is recorded.
 * Revival needs a server round trip before the base revive runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Obravel.Logger;
using Common.Types;
using Common.Helpers;
using CodeStage.AntiCheat.ObscuredTypes;
using Obravel.Common;
using Obravel.Operations.DelegateOperations;
using Common.Operations.RequestAndResponse;

/// <summary>
/// Gets an DungeonLevelGenerator, and uses that to set the Hero's starting position and load in the crossroads.
/// </summary>
public class LevelDungeonGameManager : BaseGameManager
{
    /// <summary>
    /// Shared across instances; every Progress-indexed property reads the entry at (byte)type, so
    /// it must be set before those properties are used.
    /// </summary>
    public static DungeonType type;
    public static DungeonProgress[] dungeonProgress = null;

    /// <summary>
    /// Caches DungeonLevelGenerator.Active on first access; while that is null the lookup is
    /// repeated on each call.
    /// </summary>
    public DungeonLevelGenerator LevelGenerator
    {
        get
        {
            if (_levelGenerator == null)
            {
                _levelGenerator = DungeonLevelGenerator.Active;
            }
            return _levelGenerator;
        }
    }

    public static DungeonProgress[] Progress
    {
        get
        {
            // With no progress yet, the helper's defaults are stored, so later reads and writes of
            // NextStartTime act on that same array.
            return dungeonProgress ?? (dungeonProgress = DungeonLevelHelper.DefaultDungeonProgresses);
        }
        set
        {
            // Assigning also logs each entry's level number and next start time against the
            // current time.
            dungeonProgress = value;
            foreach (var item in dungeonProgress)
            {
                Log.i(string.Format("Dungeon level number: {0}, dungeon next start time: {1}, now: {2}", item.LevelNumber, item.NextStartTime, CustomDate.Now));
            }
        }
    }

    public static DungeonType CurrentType
    {
        get { return type; }

        set { type = value; }
    }

    public static int TimeDelay
    {
        get
        {
            return DungeonLevelHelper.TimeNextStart(LevelNumber, CurrentType);
        }
    }

    public static int NextStartTime
    {
        get { return Progress[(byte)type].NextStartTime; }
        set { Progress[(byte)type].NextStartTime = value; }
    }

    public static int LevelNumber
    {
        get { return Progress[(byte)type].LevelNumber; }
    }

    /// <summary>
    /// Below the storage's LevelValue the offset grows with the level, else it is capped; e.g.
    /// LevelNumber 3 and LevelDeltaDiff 5 give -2.
    /// </summary>
    public static int Delta
    {
        get
        {
            var info = DungeonLevelHelper.GetDungeonStorage(CurrentType);
            if (LevelNumber < info.LevelValue)
                return LevelNumber - info.LevelDeltaDiff;

            return info.MaxDelta;
        }
    }

    public static int MobLevel
    {
        get
        {
            // Clamped so a negative Delta never yields a mob level under 1; max character level 1
            // with Delta -2 gives 1, not -1.
            return Mathf.Max(1, AccountState.MaxCharacterLevel + Delta);
        }
    }

    public static Funds RestartPrice
    {
        get
        {
            return DungeonLevelHelper.GetRestartPrice(NextStartTime);
        }
    }
    
    public override void SendResult()
    {
        // The type is captured once, so the statistics event and the request both use the same
        // value.
        DungeonType newType = type;
        
        Statistics.AddFinishDungeonEvent(newType, LevelNumber, LevelProgress.IsWin, LevelProgress.TimePlay);
        LevelProgress.WriteInfo("Dungeon");

        CustomNetwork.Operations.FinishTheDungeonOp.SendRequest(OnFinishResponse, new Common.Operations.RequestAndResponse.FinishTheDungeonRequest(
            newType,
            LevelProgress.LootedGold,
            LevelProgress.LootedBags,
            LevelProgress.LootedSilverBags,
            LevelProgress.IsWin,
            LevelProgress.KilledMobsHashtable), OnFinishFailed);
    }

    private void OnFinishResponse(Common.Operations.RequestAndResponse.FinishTheDungeonResponse response)
    {
        // The server's dungeon info replaces Progress before loot is read, so level number and
        // next start time reflect the finished run.
        Progress = DungeonLevelHelper.GetDungeonInfo(response.DungeonInfo);
        ReadFinishLevelResponce(ItemResponseData.DeserializeToGameItems(response.Items), response.SocialShareBonus);

        AchievementMngr.FinishDungeon( type );
    }

    protected override void Init()
    {
        StartDungeon();
    }

    public void StartDungeon()
    {
        // Order matters: the layout must exist before its startPoint is read, and heroPosition is
        // assigned before base.Init() runs.
        LevelGenerator.GenerateRandomDoubleRoot();
        heroPosition = LevelGenerator.startPoint;
        base.Init();

        LevelGenerator.StartLevel();

        // Runs after StartLevel so reachability is judged on the started level.
        CleanLevel();


        // Teeth loot is preset from type and current level, while experience starts at zero.
        LevelProgress.LootedTeeth = DungeonLevelHelper.GetTeethDrop(type, LevelNumber).Teeth;

        LevelProgress.LootedExp = 0;
        
        // The desert tutorial is shown once and then marked passed, so later dungeons skip it.
        if (!TutorialScroll.IsTutorialPassed(ScrollTutorials.DungeonDesert))
        {
            UIManager.ShowTutorial("Tutorial:DungeonDesert.Title", "Tutorial:DungeonDesert.Text", null);
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.DungeonDesert);
        }
    }

    /// <summary>
    /// freeRevive is not used here; the revive count is sent to the server and the party is only
    /// revived in the success callback.
    /// </summary>
    public override void ReviveParty(bool freeRevive = false ) 
	{
		CustomNetwork.Operations.ReviveOp.SendRequest(OnReviveResponse, new Common.Operations.RequestAndResponse.ReviveRequest(LevelProgress.ReviveCount), OnReviveFail);
	}

	private void OnReviveFail(short returnCode)
	{
		Log.e("[LevelDungeonGameManager] OnReviveFail {0}", (Common.Operations.CustomErrorCode)returnCode);

		AlertManager.ShowConnectErrorMessage((Common.Operations.CustomErrorCode)returnCode);
	}

	private void OnReviveResponse(ReviveResponse response)
	{
		// Calls the base with false whatever was requested originally.
		base.ReviveParty(false);
	}
	
    /// <summary> 
    /// Once the level has been built, remove the unreachable crossroads and their roads from the level.
    /// </summary>
    void CleanLevel()
    {
        // Find all the crossroads that cannot be reached and store their roads in a HashSet.
        // Use a HashSet to avoid duplicate entries.
        HashSet<DungeonRoad> availableRoadsToDestroy = new HashSet<DungeonRoad>();
        // Null entries are skipped; only roads in the Normal state are queued, so roads in other
        // states are kept.
        foreach (DungeonCrossroad crossroad in LevelGenerator.crossroads)
        {
            if (crossroad != null && !crossroad.IsReachable())
            {
                foreach (DungeonRoad road in crossroad.roads)
                {
                    if (road.State == RoadState.Normal)
                    {
                        availableRoadsToDestroy.Add(road);
                    }
                }
                Destroy(crossroad.gameObject);
            }
        }
        
        // Roads are destroyed after every crossroad has been checked, so a road shared by two
        // unreachable crossroads gets a single Destroy call.
        foreach (DungeonRoad road in availableRoadsToDestroy)
        {
            Destroy(road.gameObject);
        }

    }
}
