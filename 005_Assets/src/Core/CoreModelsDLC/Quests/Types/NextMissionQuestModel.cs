/*
 * Main story quest from the Mage that sends the player to the next mission and starts as Accepted.
 * Every reward amount comes from TargetMission and its location rather than from a reward level,
 * which is why the reward level type is None. The displayed name takes the base name as a format
 * string and fills in a Roman numeral counting missions within the current location.
 */
using System.Collections.Generic;
using Common;
using Common.Types;
using Obravel.Common;
using Obravel.Extentions;
using Obravel.Operations;
using Obravel.Storage;
using Common.Models.StorageModels;

namespace Epic.Data.Common.QuestModel
{
    public class NextMissionQuestModel : MissionQuestModel
    {
        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            LocationType locationType = GameParams.GetLocationType(TargetMission);
            // Winter missions pay teeth; other locations pay crystals equal to the location's byte
            // value plus one.
            if (locationType == LocationType.Winter)
                AddItem(res, QuestRewardType.Teeth, 100);
            else
                AddItem(res, QuestRewardType.Crystal, 1 + (byte)locationType);
            // Gold and reputation grow linearly with the mission index, e.g. TargetMission 3 gives
            // 400 gold and 20 reputation.
            AddItem(res, QuestRewardType.Gold, ((int)TargetMission + 1) * 100);
            AddItem(res, QuestRewardType.Reputation, 5 + (int)TargetMission * 5);
            return res;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override QuestType Type
        {
            get { return QuestType.NextMission; }
        }

        public override NpcType GetNpc()
        {
            return NpcType.Mage;
        }

        public override int GetTextId()
        {
            // The text id is the location's byte value, so every mission in one location shares
            // the same text.
            return (byte)GameParams.GetLocationType(TargetMission);
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Accepted;
        }

        public override string Objective
        {
            get { return Language.GetFormatted("Quests:0.objective", MissionDetailsContainer.Get(TargetMission).Title); }
        }

        public override string Name
        {
            get
            {
                // Subtracting a fixed offset per location turns the global mission number into a
                // number within that location, e.g. a Desert mission with index 9 becomes 10 - 7 =
                // 3, shown as III.
                int number = ((int)TargetMission + 1);
                switch (GameParams.GetLocationType(TargetMission))
                {
                    case LocationType.Forest:
                        break;
                    case LocationType.Desert:
                        number = number - 7;
                        break;
                    case LocationType.Swamp:
                        number = number - 15;
                        break;
                    case LocationType.Winter:
                        number = number - 24;
                        break;
                }
                // The first mission in a location gets no numeral, and Trim removes the space the
                // base format leaves behind.
                return string.Format(base.Name, number == 1 ? string.Empty : number.ToRoman()).Trim();
            }
        }
    }
}
