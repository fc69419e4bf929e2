/*
 * Builds a quest record from a parameter dictionary keyed by byte codes, and formats it as text.
 * Deserialize reads each field by its code with a direct cast, so a missing key or a boxed value
 * of another type throws.
 */
using System.Collections.Generic;
using Common;
using Common.Types;

public class QuestResponseData
{
    public QuestResponseData() { }

    public long Id { get; set; }
    public byte QuestType { get; set; }
    public int Available { get; set; }
    public int TextId { get; set; }
    public int RewardLevel { get; set; }
    public byte[] Data { get; set; }
    public byte NPCType { get; set; }
    public byte ForHero { get; set; }

    public static QuestResponseData Deserialize(Dictionary<byte, object> dict)
    {
        object tmp;
        // Only ForHero is optional: when its key is absent it falls back to HeroType.None.
        return new QuestResponseData
        {
            Id = (long) dict[(byte) ParameterCode.QuestId],
            QuestType = (byte) dict[(byte) Common.Operations.CustomParameterCode.QuestType],
            Available = (int) dict[(byte) ParameterCode.Available],
            TextId = (int) dict[(byte) ParameterCode.TextId],
            RewardLevel = (int) dict[(byte) ParameterCode.RewardLevel],
            Data = (byte[]) dict[(byte) ParameterCode.Data],
            NPCType = (byte) dict[(byte) ParameterCode.NPCType],
            ForHero = dict.TryGetValue((byte) ParameterCode.ForHero, out tmp) ? (byte) tmp : (byte) HeroType.None
        };
    }

    public override string ToString()
    {
        // The placeholders are out of order: {4} is NPCType and {6} is ForHero, each shown by its
        // enum name. Data.Length requires Data to be non-null.
        return string.Format("Quest {0} of type {1} from {4} for {6} hero with data length: {2}, text id: {5}, available {3}.",
            Id, (QuestType) QuestType, Data.Length, Available, (NpcType) NPCType, TextId, (HeroType) ForHero);
    }
}
