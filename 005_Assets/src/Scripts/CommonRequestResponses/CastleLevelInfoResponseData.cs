/*
 * Holds a castle level and two counts, read from a received byte-keyed dictionary.
 */
using Common.Operations;
using System;
using System.Collections.Generic;
using Obravel.Logger;

public class CastleLevelInfoResponseData
{
    public CastleLevelInfoResponseData()
    {
    }

    public short CastleLevel { get; set; }

    public byte Count { get; set; }

    public byte FriendCount { get; set; }

    public static CastleLevelInfoResponseData Deserialize(object value)
    {
        // The value must be a Dictionary<byte, object>, and each entry must be present and boxed
        // as exactly short, byte and byte, or the casts throw.
        Dictionary<byte, object> hash = (Dictionary<byte, object>)value;
        return new CastleLevelInfoResponseData()
        {
            CastleLevel=(short)hash[(byte)CustomOperationParameterCode.CastleLevelInfo_CashtleLevel],
            Count=(byte)hash[(byte)CustomOperationParameterCode.CastleLevelInfo_Count],
            FriendCount=((byte)hash[(byte)CustomOperationParameterCode.CastleLevelInfo_FriendCount])
        };
    }

    public override string ToString()
    {
        return string.Format("Level info: CastleLevel={0}, Count={1}, FriendCount={2}", this.CastleLevel, this.Count, this.FriendCount); 
    }
}
