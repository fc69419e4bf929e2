/// <summary>
/// Screens
/// </summary>
public enum Popups : int
{
    /// <summary>
    /// None = 0 is the default value of any Popups field or variable, so an unset value equals
    /// None.
    /// </summary>
    None = 0,

    QuestScreen = 1,

    DailyBonus = 2,

    AbilityUnlock = 3,

    MissionDetails = 4,

    ChooseLevel = 5,

    ActivePromotions = 6,

    FightResultUI = 7,

    PauseMenu = 8,

    LangMenu = 9,

    InventoryFull = 10,

    InfiniteTowerStart = 11,

    InfiniteTowerFloorClear = 12,

    EventDetails = 13,

    GameInfo = 14,

    GemsFull = 15,

    SmartShoppingAdv = 16,

    BannerPopup = 17,

    MigratePopup = 18,

    BuyOneItemPopup = 19,

    StarterPack = 20,

    TrooperBannerPopup = 21,
                        
    FightDefeatUI = 22,

    FightReviveUI = 23,

    MissionDetailsCity = 24,

    MissionDetailsDungeon = 25,

    /// <summary>
    /// Values are explicit and run from 0 to 26 without gaps. A new popup should take the next
    /// unused number so that existing values stay unchanged.
    /// </summary>
    FightResultArenaUI = 26
}
