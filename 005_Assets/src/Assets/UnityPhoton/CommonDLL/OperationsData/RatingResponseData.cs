/*
 * Reads one rating entry from a parameter dictionary. All four keys are required, and the rating
 * value itself is read from the Level key.
 */
using System.Collections.Generic;
using Common;

public class RatingResponseData
{
    public RatingResponseData() { }

    public long UserId { get; set; }
    public string PartyName { get; set; }
    public byte RatingType { get; set; }
    public int Value { get; set; }

    public static RatingResponseData Deserialize(Dictionary<byte, object> dict)
    {
        return new RatingResponseData
        {
            UserId = (long)dict[(byte)ParameterCode.AccountId],
            PartyName = (string)dict[(byte)ParameterCode.AccountName],
            RatingType = (byte)dict[(byte)ParameterCode.RatingType],
            Value = (int)dict[(byte)ParameterCode.Level]
        };
    }
}
