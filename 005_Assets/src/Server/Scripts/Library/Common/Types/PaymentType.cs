/*
 * Byte payment reason codes, contiguous from 0 to 47, with RealMoneyPayments at 254 and Unknown at
 * 255 at the top of the byte range. The next value free after the run is 48. BuyItem is zero, so
 * an unset value reads as BuyItem, not Unknown.
 */
namespace Common.Types
{
    public enum PaymentType : byte
    {
        BuyItem = 0,

        SellItem = 1,

        BuyAmount = 2,

        FinishLevelReward = 3,

        MysteryBagLevel = 4,

        Revive = 5,

        BuyPackage = 6,

        ExtendItem = 7,

        QuestDailyReward = 8,

        QuestNextMissionReward = 9,

        QuestNextLevelReward = 10,

        QuestDailyBonusReward = 11,

        QuestOnceMonsterKillReward = 12,

        Promotion = 13,

        MysteryBagRaid = 14,

        QuestOnceMissionReward = 15,

        QuestOnceTalkReward = 16,

        DragonGameEvent = 17,

        NazgulGameEvent = 18,

        MobsGameEvent = 19,

        BuyHeroForParty = 20,

        MagicBox = 21,

        QuestDailyRaidReward = 22,

        QuestDailyScrollReward = 23,

        SocialConnectBonus = 24,

        FinishRaidReward = 25,

        FinishTowerLevelReward = 26,

        TowerGameEvent = 27,

        EnterTheTower = 28,

        QuestDailyTavernBonusReward = 29,

        QuestLocalReward = 30,

        SocialShareBonus = 31,

        QuestOffLineBonusReward = 32,

        QuestGameEvent = 33,

        ChangeByAdmin = 34,

        FreePurchase = 35,

        QuestDailyTowerReward = 36,
        QuestGiftReward = 37,

        ExtendSkill = 38,
        UnlockTheDungeon = 39,
        MysteryBagDungeon = 40,
        FinishTheDungeonReward = 41,
        UnlockHero = 42,
        RaidBossGameEvent = 43,
        DarkTowerGameEvent = 44,
        EnterTheDarkTower = 45,
        SingleArenaGameEvent = 46,
        SingleArenaFight = 47,

        /// <summary>
        /// Values 48 to 253 have no name. Casting one of them to PaymentType still succeeds, and
        /// ToString then prints the bare number.
        /// </summary>
        RealMoneyPayments = 254,

        Unknown = 255
    }
}
