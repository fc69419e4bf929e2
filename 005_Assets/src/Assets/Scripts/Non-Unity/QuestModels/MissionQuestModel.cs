/*
 * Base for quests that target one mission. Its single Int data slot holds the LevelProgressType,
 * and accepted quests route straight to that mission.
 */
namespace Epic.Data.Common.QuestModel
{
    using System.Collections.Generic;

    using global::Common.Types;

    using Obravel.ByteParser;
    using Obravel.ByteParser.DataTypes;

    public abstract class MissionQuestModel : AbstractBaseQuest, IMissionQuest
    {
        protected MissionQuestModel()
        {
        }

        public LevelProgressType TargetMission
        {
            get
            {
                // Slot 0 stores the enum as an int, so the getter and setter cast both ways.
                return (LevelProgressType)this.GetDataInt(0);
            }

            set
            {
                this.SetData(0, (int)value);
            }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            var desc = new List<BaseDataType>();
            desc.Add(BaseLibrary.Int);
            return desc;
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(this.TargetMission);
        }
    }
}
