/*
 * Kill-monster quest given by an NPC: the player must kill a set number of each of several mob
 * types. Per-mob progress is stored in the byte-parsed data as three parallel arrays (mob types,
 * killed counts, needed counts) in slots 0 to 2, plus a SubType byte in slot 3. The Mobs property
 * rebuilds a dictionary from those arrays on first read and caches it. Assigning Mobs writes the
 * dictionary back through UpdateData. Rewards scale a per-location base amount by Coef, which
 * averages the mobs' reward coefficients and multiplies by a SubType factor. Routing sends the
 * player to a mission containing a mob that still needs kills.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Extentions;
using Obravel.Operations;
using UnityEngine;

namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// Progress for one mob type; the only constructor sets both counts, so the default of 100 for
    /// needed is always overwritten.
    /// </summary>
    public class MobKillInfo
    {
        public int killed;

        public int needed = 100;

        public MobKillInfo(int killed, int needed)
        {
            this.killed = killed;
            this.needed = needed;
        }
        
        public bool IsCompleted
        {
            get { return killed >= needed; }
        }

        public void UpdateProgress(int increaseProgress)
        {
            // Caps progress at needed, e.g. killed 95, needed 100 and +10 gives 100.
            killed = Math.Min(killed + increaseProgress, needed);
        }
    }

    public class NpcKillMobQuestModel : AbstractNpcQuest
    {
        /// <summary>
        /// Cache built from the data arrays on first access of Mobs.
        /// </summary>
        private Dictionary<MobType, MobKillInfo> mobs;

        public Dictionary<MobType, MobKillInfo> Mobs
        {
            get
            {
                if(mobs == null)
                {
                    // The three arrays are read by matching index, so they must have the same
                    // length and order; a repeated mob type makes Dictionary.Add throw.
                    byte[] types = GetDataByteArray(0);
                    int[] killed = GetDataIntArray(1);
                    int[] needed = GetDataIntArray(2);
                    mobs = new Dictionary<MobType, MobKillInfo>();
                    for (int i = 0; i < types.Length; i++)
                        mobs.Add((MobType)types[i], new MobKillInfo(killed[i], needed[i]));
                }
                return mobs;
            }
            // Only this setter persists changes, so edits to MobKillInfo objects inside the cached
            // dictionary reach the data only when the dictionary is assigned again.
            set
            {
                mobs = value;
                // A null value throws here, since UpdateData reads mobs.Count.
                UpdateData();
            }
        }

        public KillMobSubType SubType
        {
            get { return (KillMobSubType)GetDataByte(3); }
            set { SetData(3, (byte)value); }
        }

        /// <summary>
        /// Flattens the cached dictionary into the three parallel arrays in its enumeration order,
        /// which is the order Mobs later reads back.
        /// </summary>
        private void UpdateData()
        {
            int count = mobs.Count;
            byte[] types = new byte[count];
            int[] killed = new int[count];
            int[] needed = new int[count];
            int i = 0;
            foreach (KeyValuePair<MobType, MobKillInfo> kvp in mobs)
            {
                types[i] = (byte)kvp.Key;
                killed[i] = kvp.Value.killed;
                needed[i] = kvp.Value.needed;
                i++;
            }
            SetData(0, types);
            SetData(1, killed);
            SetData(2, needed);
        }

        

        /// <summary>
        /// Slots 0 to 2 are the parallel arrays read by Mobs and written by UpdateData; slot 3
        /// holds the SubType.
        /// </summary>
        protected override List<BaseDataType> GetDataDescription()
        {
            List<BaseDataType> description = new List<BaseDataType>();
            description.Add(BaseLibrary.ByteArray);
            description.Add(BaseLibrary.IntArray);
            description.Add(BaseLibrary.IntArray);
            description.Add(BaseLibrary.Byte);
            return description;
        }

        public float Coef
        {
            get
            {
                float coef = 0f;
                foreach (MobType mobType in Mobs.Keys)
                    coef += GameParams.MobTypeRewardCoef(mobType);
                // The field is already filled at this point because the loop above went through
                // Mobs. With no mobs this is 0 / 0, which is NaN for float. Example: coefficients
                // 1.0 and 1.5 average 1.25, and Count3 makes it 1.5.
                return (coef / mobs.Count) * GetSubTypeRewardCoef();
            }
        }

        public override int GetTextId()
        {
            return 50000 + 10 * (byte)Npc;
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            float coef = Coef;
            int cashCoef;
            int experienceCoef;

            // RewardLevel is read as a level index; each location has its own linear base amounts
            // counted from its first level offset (7, 15, 24).
            switch (GameParams.GetLocationType((LevelProgressType)RewardLevel))
            {
                case LocationType.Forest:
                    cashCoef = 200 + RewardLevel * 20;
                    experienceCoef = 300 + RewardLevel * 100;
                    break;
                case LocationType.Desert:
                    cashCoef = 400 + (RewardLevel - 7) * 30;
                    experienceCoef = 1000 + (RewardLevel - 7) * 200;
                    break;
                case LocationType.Swamp:
                    cashCoef = 800 + (RewardLevel - 15) * 50;
                    experienceCoef = 2600 + (RewardLevel - 15) * 320;
                    break;
                case LocationType.Winter:
                    cashCoef = 1200 + (RewardLevel - 24) * 60;
                    experienceCoef = 5200 + (RewardLevel - 24) * 360;
                    break;
                // A level outside the four locations gives no gold or experience.
                default:
                    cashCoef = 0;
                    experienceCoef = 0;
                    break;
            }
            // Example: Forest at RewardLevel 3 gives cash base 260 and experience base 600; with
            // Coef 1.5 the player gets 390 gold and 900 experience.
            AddItem(res, QuestRewardType.Gold, DoubleExt.Round(cashCoef * coef));
            return AddItem(res, QuestRewardType.Experience, DoubleExt.Round(experienceCoef * coef));
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.MaxLevelProgress;
        }

        public override QuestType Type
        {
            get { return QuestType.OnceMonsterKill; }
        }

        /// <summary>
        /// Multiplier by required kill count subtype; unknown values fall back to 1.
        /// </summary>
        private float GetSubTypeRewardCoef()
        {
            switch (SubType)
            {
                case KillMobSubType.Count1:
                    return 1f;
                case KillMobSubType.Count2:
                    return 1.1f;
                case KillMobSubType.Count3:
                    return 1.2f;
                case KillMobSubType.Count4:
                    return 1.15f;
                case KillMobSubType.Count5:
                    return 1.25f;
                default:
                    return 1f;
            }
        }

        public override bool IsForRandomHeroes
        {
            get { return true; }
        }

        public override string Name
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.GetFormatted("Quests:Hero.KillMob.name", ForHeroType.Name());
                return base.Name;
            }
        }

        public override string Description
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.Get("Quests:Hero.KillMob.description");
                return base.Description;
            }
        }

        public override string Objective
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.GetFormatted("Quests:Hero.KillMob.objective", ForHeroType.NameColored());
                return Language.Get("Quests:KillMob.objective");
            }
        }

        public override VisualObjective VisualObjective
        {
            get
            {
                // The atlas is loaded on every read of this property.
                VisualObjective result = new VisualObjective();
                result.atlas = (UIAtlas)Resources.Load("MissionDetailsAtlas", typeof(UIAtlas));
                // Sprite names and "killed/needed" labels are filled in the dictionary's
                // enumeration order, one pair per mob type.
                result.spriteNames = new string[Mobs.Count];
                result.spriteText = new string[Mobs.Count];
                int i = 0;
                foreach (KeyValuePair<MobType, MobKillInfo> kv in Mobs)
                {
                    result.spriteNames[i] = kv.Key.ToString();
                    result.spriteText[i] = string.Format("{0}/{1}", kv.Value.killed, kv.Value.needed);
                    i++;
                }
                return result;
            }
        }

        /// <summary>
        /// For each unfinished mob in turn, scans every mission's enemy list and routes to the
        /// first mission containing that mob. A mob found in no mission is skipped in favour of the
        /// next unfinished one. If no mob matches, or all are complete, it logs an error and falls
        /// back to the Mage.
        /// </summary>
        protected override RoutingDestination GetDestinationInternal()
        {
            foreach (KeyValuePair<MobType, MobKillInfo> kv in Mobs)
            {
                if (!kv.Value.IsCompleted)
                {
                    // Without the mission container there is nothing to search, so it logs and
                    // routes to the Mage at once.
                    if (MissionDetailsContainer.Instance == null)
                    {
                        Logger.WriteInfo(LevelType.ERROR,
                            LogOperation.NONE,
                            "MissionDetailsContainer is not present.");
                        return new RoutingDestination(NpcType.Mage);
                    }
                        
                    foreach (MissionDetails missionDetailse in MissionDetailsContainer.Missions)
                    {
                        foreach (MissionDetails.EnemyDetails enemiesDetail in missionDetailse.enemies)
                        {
                            if (enemiesDetail.type == kv.Key)
                                return new RoutingDestination((LevelProgressType)(int)missionDetailse.levelNumber);
                        }
                    }
                }
            }
            Logger.WriteInfo(LevelType.ERROR,
                            LogOperation.NONE,
                            "Cannot find routed kill mob mission for: {0}.", this);
            return new RoutingDestination(NpcType.Mage);
        }
    }
}
