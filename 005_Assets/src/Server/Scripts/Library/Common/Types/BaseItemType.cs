/*
 * Gives each item kind a fixed short id. The negative values form a separate block that cannot
 * collide with any positive id. Positive ids run from 1 to 619, but they are neither contiguous
 * nor listed in value order, because the regions group members by shop or use and numbers are
 * spread across them. C# accepts a repeated enum value without error and makes the new name an
 * alias, so a new member's number must be checked against the whole list. Zero has no member, so a
 * default BaseItemType prints as 0.
 */
namespace Common.Types
{
    // сохранена разбивка на типы предметов для обратной совместимости с 1.7
    public enum BaseItemType : short
    {
        // virtual items on client side

        #region Client Side

        Teeth = -7000,

        /// <summary>
        /// The negative block steps by 1000, from Teeth at −7000 up to Score at −2000. The short
        /// underlying type is what allows these values below zero.
        /// </summary>
        Reputation = -6000,

        Experience = -5000,

        Crystals = -4000,

        Gold = -3000,

        Score = -2000,

        #endregion

        // level <= 10
        // WorldLevel{1...3}, Quality{0...1}

        #region Starred

        /// <summary>
        /// Проржавевший меч; 
        /// </summary>
        RustySword = 1,
        /// <summary>
        /// Сломанный лук; 
        /// </summary>
        BrokenBow = 2,
        /// <summary>
        /// Тупой топор; 
        /// </summary>
        BluntAxe = 3,
        
        /// <summary>
        /// Проржавевший меч
        /// </summary>
        OnlyDamage1 = 4,
        /// <summary>
        /// Сломанный лук
        /// </summary>
        OnlyDamage2 = 5,

        /// <summary>
        /// Полный доспех;
        /// </summary>
        FullArmor = 6,
        /// <summary>
        /// Тяжелая броня;
        /// </summary>
        HeavyArmor = 7,
        /// <summary>
        /// Легкая броня; 
        /// </summary>
        LightArmor = 8,

        /// <summary>
        /// Проржавевший меч
        /// </summary>
        OnlyDamage3 = 9,
        /// <summary>
        /// Сломанный лук
        /// </summary>
        OnlyDamage4 = 10,

        #endregion

        // level > 10
        // WarriorWeapon{WorldLevel}-{0..3}, WarriorArmor{WorldLevel}-{0...3}

        #region Warrior

        /// <summary>
        /// Клеймор;
        /// </summary>
        Claymore = 15,

        /// <summary>
        /// Боевой лук; 
        /// </summary>
        BattleBow = 16,

        /// <summary>
        /// Боевой топор; 
        /// </summary>
        WarAxe = 17,

        /// <summary>
        /// Болотный доспех; 
        /// </summary>
        EvelArmor = 19,

        /// <summary>
        /// Варяжский доспех; 
        /// </summary>
        VikingArmor = 20,

        /// <summary>
        /// Боевой доспех; 
        /// </summary>
        KnightArmor = 21,

        #endregion

        #region Диспосабл

        LifePotion = 22,

        ManaPotion = 23,

        LifePotionX5 = 24,

        LifePotionX10 = 25,

        ManaPotionX5 = 26,

        ManaPotionX10 = 27,

        AntiMobOgreScroll = 28,

        AntiMobScorpScroll = 29,

        AntiMobGolemScroll = 30,

        AntiMobTreewalkerScroll = 31,

        AntiMobRhinoScroll = 32,

        AntiDragonScroll = 33,

        AntiDarkKnightScroll = 34,

        // 6

        DamageX10 = 35,

        DamageX25 = 36,

        DefenseX10 = 37,

        DefenseX25 = 38,

        HealingX10 = 39,

        HealingX25 = 40,

        // 3

        PartyDamageX25 = 41,

        PartyDefenseX25 = 42,

        PartyHealingX25 = 43,

        /// <summary>
        /// ScrollOfWisdom and the three fun scrolls use 575 to 580, far from the 22 to 43 run they
        /// are grouped with. Regions affect only the editor view, so lookups depend on the value
        /// alone.
        /// </summary>
        ScrollOfWisdom = 575,
        ScrollOfWisdomX5 = 576,
        ScrollOfWisdomX10 = 577,

        FireworkFunScroll = 578,
        SuperSpeedFunScroll = 579,
        FireFartFunScroll = 580,

        #endregion

        #region HardQuests (14-10)

        /// <summary>
        /// Names with an underscore suffix state their own value: WarriorWeapon_149 = 149, the same
        /// holds for WarriorArmor_152 through ArcherArmor_154, and for the WizardArmor_ and
        /// WizardWeapon_ members further down. Changing such a value leaves the name showing the
        /// old number.
        /// </summary>
        WarriorWeapon_149 = 149,
        // HardQuests14
        WarriorWeapon5 = 46,

        /// <summary>
        /// The numbered weapon and armor members in these three regions all fit value = 41 + 14 ×
        /// block + suffix. Blocks 0 to 5 are, in order, WarriorWeapon, WarriorArmor, KnightWeapon,
        /// KnightArmor, ArcherWeapon and ArcherArmor. For example, WarriorWeapon9 = 41 + 0 + 9 = 50
        /// and KnightArmor10 = 41 + 42 + 10 = 93.
        /// </summary>
        WarriorWeapon9 = 50,

        WarriorWeapon12 = 53,


        WarriorArmor_152 = 152,
        // HardQuests14
        WarriorArmor5 = 60,

        WarriorArmor10 = 65,

        WarriorArmor13 = 68,

        #endregion

        #region HardQuests (44-40)

        KnightWeapon_150 = 150,
        // HardQuests44
        KnightWeapon5 = 74,

        KnightWeapon9 = 78,

        KnightWeapon12 = 81,


        KnightArmor_153 = 153,
        // HardQuests44
        KnightArmor5 = 88,

        KnightArmor10 = 93,

        KnightArmor13 = 96,

        #endregion

        #region HardQuests (74-70)

        ArcherWeapon_151 = 151,
        // HardQuests74
        ArcherWeapon5 = 102,

        ArcherWeapon9 = 106,

        ArcherWeapon12 = 109,


        ArcherArmor_154 = 154,
        // HardQuests74
        ArcherArmor5 = 116,

        ArcherArmor10 = 121,

        ArcherArmor13 = 124,

        #endregion

        #region VipShop

        OnlyDamage5 = 128,

        OnlyArmor1 = 129,
        OnlyArmor2 = 130,
        OnlyArmor3 = 131,
        OnlyArmor4 = 132,
        OnlyArmor5 = 133,

        OnlyHealth1 = 134,
        OnlyHealth2 = 135,
        OnlyHealth3 = 136,
        OnlyHealth4 = 137,
        OnlyHealth5 = 138,

        OnlyMana1 = 139,
        OnlyMana2 = 140,
        OnlyMana3 = 141,
        OnlyMana4 = 142,
        OnlyMana5 = 143,

        AllStats1 = 144,
        AllStats2 = 145,
        AllStats3 = 146,
        AllStats4 = 147,
        AllStats5 = 148,

        #endregion

        #region QuestShop

        AntiBossOgreScroll = 182,
        AntiBossBearScroll = 183,
        AntiBossScorpScroll = 184,
        AntiBossMongolScroll = 185,
        AntiBossRhinoScroll = 186,
        AntiBossMageScroll = 187,
        
        ExclRing1 = 188,
        ExclRing2 = 189,
        ExclRing3 = 190,

        #endregion

        #region QuestItems

        GemChestRegular = 191,
        GemChestCrystal = 192,
        
        GemSwordsMan1 = 193,
        GemSwordsMan2 = 194,
        GemSwordsMan3 = 195,
        GemSwordsMan4 = 196,
        GemSwordsMan5 = 197,
        GemSwordsMan6 = 198,
        GemSwordsMan7 = 199,
        GemSwordsMan8 = 200,
        GemSwordsMan9 = 201,
        GemSwordsMan10 = 202,

        GemAxeMan1 = 203,
        GemAxeMan2 = 204,
        GemAxeMan3 = 205,
        GemAxeMan4 = 206,
        GemAxeMan5 = 207,
        GemAxeMan6 = 208,
        GemAxeMan7 = 209,
        GemAxeMan8 = 210,
        GemAxeMan9 = 211,
        GemAxeMan10 = 212,

        GemArcher1 = 213,
        GemArcher2 = 214,
        GemArcher3 = 215,
        GemArcher4 = 216,
        GemArcher5 = 217,
        GemArcher6 = 218,
        GemArcher7 = 219,
        GemArcher8 = 220,
        GemArcher9 = 221,
        GemArcher10 = 222,

        /// <summary>
        /// Each gem set is value = (first value − 1) + n. For example, GemAxeMan7 = 202 + 7 = 209.
        /// The wizard set starts at 512 instead of following GemArcher10 (222), and 223 is taken by
        /// ExclRing4 just below.
        /// </summary>
        GemWizard1 = 512,
        GemWizard2 = 513,
        GemWizard3 = 514,
        GemWizard4 = 515,
        GemWizard5 = 516,
        GemWizard6 = 517,
        GemWizard7 = 518,
        GemWizard8 = 519,
        GemWizard9 = 520,
        GemWizard10 = 521,

        ExclRing4 = 223,

        #endregion

        #region Stock

        ReviveBuddies = 224,

        GemChestRegularArcher = 225,
        GemChestRegularAxeMan = 226,
        GemChestRegularSwordsMan = 227,
        
        GemChestCrystalArcher = 228,
        GemChestCrystalAxeMan = 229,
        GemChestCrystalSwordsMan = 230,

        GearChestRegular = 231,
        GearChestCrystal = 232,

        GemTutorial = 233,

        #endregion

        #region Release 1.22

        GearChestLegendary = 354,

        #endregion

        AntiMobWinterBearScroll = 399,
        
        AntiMobWinterGolemScroll = 400,

        AntiBossMammothScroll = 401,

        WinterRingHealth = 402,
        WinterRingHealthArmor = 403,
        WinterRingMana = 404,
        WinterRingArmor = 405,
        WinterRingDamageMana = 406,
        WinterRingDamage = 407,

        #region MysteryBags

        MysteryBagForest = 432,

        MysteryBagDesert = 433,

        MysteryBagSwamp = 434,

        MysteryBagWinter = 435,

        MysteryBagDarkKnightRaid = 436,

        MysteryBagDragonRaid = 437,

        #endregion

        MageArmorStart = 440,

        MageWeaponStart = 444,

        SilverMysteryBagDungeonDesert = 454,
        SilverMysteryBagDungeonSwamp = 455,

        MysteryBagDungeonDesert = 456,
        MysteryBagDungeonSwamp = 457,

        WizardArmor_473 = 473,
        WizardArmor_474 = 474,
        WizardArmor_475 = 475,
        WizardArmor_476 = 476,

        WizardWeapon_500 = 500,
        WizardWeapon_501 = 501,
        WizardWeapon_502 = 502,
        WizardWeapon_503 = 503,

        UnlockWizard = 581,

        BronzeMysteryBagForest = 582,
        BronzeMysteryBagDesert = 583,
        BronzeMysteryBagSwamp = 584,
        BronzeMysteryBagWinter = 585,

        MysteryBagBossRaid = 586,
        MysteryBagBossRaidForest = 587,
        MysteryBagBossRaidDesert = 588,
        MysteryBagBossRaidSwamp = 589,
        MysteryBagBossRaidWinter = 590,

        GoldBagDarkTower = 615,
        SilverBagDarkTower = 616,
        BronzeBagDarkTower = 617,
        NormalBagDarkTower = 618,

        /// <summary>
        /// 619 is the largest value in use, so the next unused id above the list is 620.
        /// </summary>
        MagicBoxVideoReward = 619,

        // names the home tutorial shop uses: the barbarian's first axe and the health potion
        FatherStick = BluntAxe,
        /// <summary>
        /// Both aliases reuse existing ids (3 and 22) and add no new item. When a value has several
        /// names, Enum.ToString and Enum.GetName may return any of them, so no code should depend
        /// on which one comes back.
        /// </summary>
        HealRegular = LifePotion,
    }
}
