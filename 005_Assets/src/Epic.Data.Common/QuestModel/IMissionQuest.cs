/*
 * A quest type implementing this exposes a settable TargetMission of type LevelProgressType.
 */
using Common.Types;

namespace Epic.Data.Common.QuestModel
{
    public interface IMissionQuest
    {
        LevelProgressType TargetMission { get; set; }
    }
}
