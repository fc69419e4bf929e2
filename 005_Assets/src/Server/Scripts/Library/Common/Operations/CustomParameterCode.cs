/*
 * Assigns each named parameter a fixed byte key. The predefined block runs from 255 down to 212.
 * The project's own keys start at AuthParams = 196 and go down one per member until ArenaPoint =
 * 63, the last listed, leaving 197 to 211 unused between the two blocks. These keys are numbered
 * independently of CustomOperationCode, even where a name appears in both.
 */
namespace Common.Operations
{
    public enum CustomParameterCode : byte
    {
        // Photon Predefined
        GameId = 255,
        ActorNr = 254,
        TargetActorNr = 253,
        Actors = 252,
        Properties = 251,
        Broadcast = 250,

        ActorProperties = 249,
        GameProperties = 248,
        Cache = 247,
        ReceiverGroup = 246,
        Data = 245,
        Code = 244,
        Flush = 243,
        DeleteCacheOnLeave = 241,
        Group = 240,
        GroupsForRemove = 239,
        GroupsForAdd = 238,

        SuppressRoomEvents = 237,

        Address = 230,
        PeerCount = 229,
        GameCount = 228,
        MasterPeerCount = 227,

        UserId = 225,
        ApplicationId = 224,
        Position = 223,
        GameList = 222,
        Secret = 221,
        AppVersion = 220,
        NodeId = 219,
        Info = 218,
        ClientAuthenticationType = 217,
        ClientAuthenticationParams = 216,
        CreateIfNotExists = 215,
        JoinMode = 215,

        ClientAuthenticationData = 214,
        LobbyName = 213,
        LobbyType = 212,


        /// <summary>
        /// Start of the project's own keys. The earlier members of a group are not always next to
        /// the later ones: SilverBags is 174 while BronzeBags is 73, so find a key by its name, not
        /// by the numbers around it.
        /// </summary>
        AuthParams = 196,
        PartyName = 195,
        Token = 194,
        HeroId = 193,
        Gold = 192,
        Crystal = 191,
        HealthPotionCount = 190,
        ManaPotionCount = 189,
        HeroType = 188,
        Experience = 187,
        PartyIds = 186,

        ItemId = 185,
        BaseItemId = 184,
        Slot = 183,
        Level = 182,

        User = 181,
        Heroes = 180,
        Inventory = 179,
        Item = 178,
        LevelProgress = 177,
        Bags = 176,
        ListOfItem = 175,

        SilverBags = 174,

        BagItems = 173,
        MinHeroLevel = 172,
        Quality = 171,
        QuestId = 170,
        QuestTextId = 169,

        IsCompleted = 168,

        Available = 167,

        QuestRewardLevel = 166,
        QuestData = 165,
        QuestType = 164,
        Quests = 163,
        ResourcePackage = 162,
        SkillNumber = 161,

        ReviveCount = 160,

        Skills = 159,
        MobsKill = 158,
        Message = 157,

        Created = 156,

        QuestNpc = 155,
        Relations = 154,
        RelationType = 153,
        RatingType = 152,
        Ratings = 151,
        RatingValue = 150,
        RatingSkip = 149,
        RatingTake = 148,
        RatingPeriod = 147,

        CastleLevel = 146,
        UserCountOnCastleLevel = 145,
        FriendCountOnCastleLevel = 144,
        Online = 143,
        FriendsHeroes = 142,
        TopHeroes = 141,
        CastleStats = 140,
        BossesKill = 139,

        FriendsCount = 138,

        Rank = 137,

        RandomOnly = 136,

        RaidType = 135,

        NewHeroId = 134,

        Reputation = 133,

        GameEventId = 132,
        GameEventType = 131,
        GameEventCreated = 130,
        GameEventFinished = 129,

        GameEventInfoId = 128,
        GameEventInfoPosition = 127,
        GameEventInfoEventValue = 126,
        GameEventInfoRewarded = 125,

        News = 124,

        IntValue = 123,

        AuthState = 122,

        Receipt = 121,

        CreatedQuests = 120,

        UpdatedQuests = 119,

        DeletedQuests = 118,

        Language = 117,

        Promotions = 116,

        LoginInfoKind = 115,

        DeviceToken = 114,

        DevicePlatform = 113,

        Seconds = 112,

        TowerInfo = 111,

        ResourcePrice = 110,

        ResourceFullPrice = 10,

        IsNew = 109,

        ClientData = 108,

        SocialConnects = 107,

        Force = 106,

        LocalQuests = 105,

        LocalQuestStatus = 104,

        ExtendItemId = 103,

        SocialId = 102,

        IsReceiveBonus = 101,

        /// <summary>
        /// ChangeGold, ChangeCrystal, ChangeReputation and ChangeTeeth (82) use keys distinct from
        /// Gold (192), Crystal (191), Reputation (133) and Teeth (83). Because of this, each pair
        /// can sit side by side in one set of values keyed by these codes.
        /// </summary>
        ChangeGold = 100,

        ChangeCrystal = 99,

        ChangeReputation = 98,

        ClientDataHash = 97,

        GameEventData = 96,

        ClientTime = 95,

        MagicBoxCount = 94,

        IsNews = 93,

        IsGameEvents = 92,

        SocialShareBonus = 91,

        BillingData = 90,

        BillingSignature = 89,

        TransactionId = 88,
        
        IsSyncClientLog = 87,

        RalratiaCsCode = 86,

        BannedTo = 85,

        QuestForHeroType = 84,
        Teeth = 83,
        ChangeTeeth = 82,

        DailyPromotions = 81,

        DungeonInfo = 80,

        StorageUpdate = 79,

        StorageRemove = 78,

        StorageVersion = 77,

        DungeonType = 76,

        IsCastleOff = 75,

        IsSolo = 74,

        BronzeBags = 73,

        RaidBossType = 72,

        FinishLevelCode = 71,

        ChangeHeroExp = 70,

        LevelTime = 69,

        FromStats = 68,

        /// <summary>
        /// CustomOperationCode.Achievements is 150, not 67. A cast between the two enums keeps the
        /// number and loses the name. For example, 67 read as an operation code has no member at
        /// all, since the lowest operation code is 136.
        /// </summary>
        Achievements = 67,
        
        IsPurchase = 66,

        VersionHash = 65,

        CodeHash = 64,

        /// <summary>
        /// 63 is the lowest key in the downward run. The only smaller key in use is
        /// ResourceFullPrice = 10, so 0 to 9 and 11 to 62 are free.
        /// </summary>
        ArenaPoint = 63,
    }
}
