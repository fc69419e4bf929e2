/*
 * Names quest kinds with consecutive int values 0 to 18, with None set apart at 255.
 */
namespace Common.Types
{
	public enum QuestType
    {
	    DailyMission = 0,
  	    NextMission = 1,
        NextLevel = 2,
        DailyBonus = 3,
        OnceMonsterKill = 4,
        OnceMission = 5,
        OnceNpcTalk = 6,
        DailyRaid = 7,
        DailyScroll = 8,
        DailyTavernBonus = 9,
        PurchaseQuest = 10,
        ChangeLeader = 11,
        UpgradeItem = 12,
        UpgradeSkill = 13,
        Elevator = 14,
        OffLineBonus = 15,
        GameEvent = 16,
        FreeGift = 17,
        DailyTower = 18,

        /// <summary>
        /// None is 255, not 0, so a default QuestType value reads as DailyMission rather than None.
        /// </summary>
        None = 255
    }
}
