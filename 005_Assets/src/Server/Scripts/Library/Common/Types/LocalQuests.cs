namespace Common.Types
{
    public enum LocalQuests : byte
    {
        ChangeLeader = 0,
        UpgradeAxe = 1,
        UpgradeSword = 2,
        UpgradeBow = 3,
        BuyScroll = 4,
        BuyRing1 = 5,
        BuyRing3 = 6,
        BuyRing5 = 7,
        BuyRing7 = 8,
        BuyArmorWarrior = 9,
        BuyArmorSwordsman = 10,
        BuyArmorArcher = 11,
        BuyAxe = 12,
        BuySword = 13,
        BuyBow = 14,
        UpgradeSkillAxeman = 15,
        UpgradeSkillSwordsman = 16,
        UpgradeSkillArcher = 17,
        Elevator = 18,
    }
}
