namespace Common.Operations
{
    /// <summary>Keys of the game event and castle level info dictionaries, under CustomParameterCode's values.</summary>
    public enum CustomOperationParameterCode : byte
    {
        GameEventInfo_ID = (byte)CustomParameterCode.GameEventInfoId,
        GameEventInfo_UserId = (byte)CustomParameterCode.UserId,
        GameEventInfo_MaxLevel = (byte)CustomParameterCode.Level,
        GameEventInfo_PartyName = (byte)CustomParameterCode.PartyName,
        GameEventInfo_Position = (byte)CustomParameterCode.GameEventInfoPosition,
        GameEventInfo_Value = (byte)CustomParameterCode.GameEventInfoEventValue,
        CastleLevelInfo_CashtleLevel = (byte)CustomParameterCode.CastleLevel,
        CastleLevelInfo_Count = (byte)CustomParameterCode.UserCountOnCastleLevel,
        CastleLevelInfo_FriendCount = (byte)CustomParameterCode.FriendCountOnCastleLevel,
    }
}

/// <summary>Keys of the base item dictionaries, under CustomParameterCode's values.</summary>
public enum InventoryOperationParameterCode : byte
{
    BaseItem_ID16 = (byte)Common.Operations.CustomParameterCode.BaseItemId,
    BaseItem_Slot = (byte)Common.Operations.CustomParameterCode.Slot,
    BaseItem_MinHeroLevel = (byte)Common.Operations.CustomParameterCode.MinHeroLevel,
    BaseItem_Gold = (byte)Common.Operations.CustomParameterCode.Gold,
    BaseItem_Crystals = (byte)Common.Operations.CustomParameterCode.Crystal,
    BaseItem_Teeth = 82,
    BaseItem_Type = (byte)Common.Operations.CustomParameterCode.HeroType,
    BaseItem_Quality = (byte)Common.Operations.CustomParameterCode.Quality,
    BaseItem_DefaultItemOrCount = (byte)Common.Operations.CustomParameterCode.IntValue,
}
