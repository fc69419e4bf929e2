/*
 * Assigns each operation a fixed byte code. The values 255 to 225 form the predefined block marked
 * in the comments below. The project's own operations count downward from DebugGame = 223 to
 * StartSingleArena = 136, and no value is used twice. Gaps stay unused in between, such as 203 to
 * 221 and 191 to 195, and everything from 0 to 135 is free.
 */
namespace Common.Operations
{
    public enum CustomOperationCode : byte
    {
        /// <summary>
        /// 255 is the largest value a byte can hold, so the list can only grow downward. C# accepts
        /// a repeated enum value without error and turns the new name into an alias of the old one.
        /// A new code therefore has to be checked against every value already listed.
        /// </summary>
        Join = 255,
        // Photon Predefined

        Leave = 254,
        // Photon Predefined

        RaiseEvent = 253,
        // Photon Predefined

        SetProperties = 252,
        // Photon Predefined

        GetProperties = 251,
        // Photon Predefined

        Ping = 249,
        // Photon Predefined

        ChangeGroups = 248,
        // Photon Predefined

        Authenticate = 230,
        // Photon Predefined

        JoinLobby = 229,
        // Photon Predefined

        LeaveLobby = 228,
        // Photon Predefined

        CreateGame = 227,
        // Photon Predefined

        JoinGame = 226,
        // Photon Predefined

        JoinRandomGame = 225,
        // Photon Predefined

        DebugGame = 223,

        FiendFriends = 222,

        Registrate = 202,

        UserInfo = 201,

        ChangeHero = 200,

        ChangeName = 199,

        BuyItem = 198,

        SellItem = 197,

        ExtendItem = 196,

        UpdateInventory = 190,

        UseItem = 189,

        FinishLevel = 188,

        UpdateBaseItems = 187,

        QuestList = 186,

        CompleteQuest = 185,

        CancelQuest = 184,

        BuyResources = 183,

        UpgradeSkill = 182,

        Revive = 181,

        SendMessage = 180,

        RelationList = 179,

        ChangeRelation = 178,

        RatingList = 177,

        AcceptQuest = 176,

        TalkNpc = 175,

        HeroProfile = 174,

        Cheat = 173,

        CastleLevelInfo = 172,

        OnlineFriends = 171,

        HeroesForParty = 170,

        JoinRecommendCastleGame = 169,

        FinishRaid = 168,

        BuyHeroForParty = 167,

        MagicBox = 166,

        GameEventList = 165,

        GameEventInfoList = 164,

        /// <summary>
        /// 163 is skipped here and 161 after it, so both are free.
        /// </summary>
        GameEventReward = 162,

        ConnectAuth = 160,

        ChangeLanguage = 159,

        DisConnectAuth = 158,

        FinishTowerLevel = 157,

        EnterTheTower = 156,

        UpdateClientData = 155,

        GetClientData = 154,

        ChangeLocalQuest = 153,

        SocialShare = 152,

        UpdateFBFrieds = 151,

        Achievements = 150,

        UploadClientLog = 149,

        SyncStorage = 148,
                    
        UnlockTheDungeon = 147,

        FinishTheDungeon = 146,

        UnlockHero = 145,

        GetRecommendedCastle = 144,

        FyberTransaction = 143,

        Fyber = 142,

        StartBuyResources = 141,

        SetHeroForDefenderArena = 140,

        FinishSingleArena = 139,

        GetSingleArenaHeroes = 138,

        UserHeroes = 137,
        
        StartSingleArena = 136,
    }
}
