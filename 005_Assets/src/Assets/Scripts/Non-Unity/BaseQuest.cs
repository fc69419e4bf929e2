/*
 * Models the quest data shared by server quests and local quests: the common fields, a status
 * worked out from AvailableTime, reward lists, localized texts, map routing and the sort order.
 * Each quest type keeps its own values in an object array. The array is decoded on first use from
 * Binary, following the list of data types that the subclass returns from GetDataDescription. The
 * typed getters read it by index, SetData writes it, and SaveBinary encodes it back. Create
 * chooses the subclass for a server quest type and copies the response fields into it. Subclasses
 * override Type, GetReward, GetInitialStatus, Objective and GetDestinationInternal to change
 * texts, rewards and routing.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Obravel.ByteParser;

    using Obravel.ByteParser.DataTypes;

    using Obravel.Common;
    using Obravel.Logger;

    using global::Common.Types;

    using UnityEngine;

    /// <summary>
    /// Base quest model.
    /// Note that all deriving classes must also override GetDataDescription method.
    /// </summary>
    public class BaseQuest : IComparable<BaseQuest>
    {
        /// <summary>
        /// Special AvailableTime values read by Status. -2 means accepted and -1 means completed.
        /// Any other value is treated as a time and compared with CustomDate.Now.
        /// </summary>
        public const int AvailableTimeAccepted = -2;
        public const int AvailableTimeCompleted = -1;
        public const int AvailableTimeAvailable = 1;

        /// <summary>
        /// Decoded type-specific values, one slot per entry of GetDataDescription and in the same
        /// order. It stays null until the first GetData or SetData, unless Create or
        /// LocalQuest.CreateFromTemplate assigns it directly.
        /// </summary>
        protected object[] data;

        public BaseQuest()
        {
        }

        /// <summary>Gets or sets Id.</summary>
        public long Id { get; set; }

        /// <summary>Gets or sets NpcType.</summary>
        public NpcType Npc { get; set; }

        /// <summary>Gets or sets TextId for ith name, description and objective.</summary>
        public int TextId { get; set; }

        /// <summary>Gets or sets RewardLevel.</summary>
        public int RewardLevel { get; set; }

        /// <summary>Gets or sets AvailableTime.</summary>
        public int AvailableTime { get; set; }

        /// <summary>Gets or sets ForHero.</summary>
        public short ForHero { get; set; }

        /// <summary>Gets or sets Binary.</summary>
        public byte[] Binary { get; set; }

        /// <summary>Gets or sets QuestType.</summary>
        public HeroType ForHeroType
        {
            // Reads the stored short through byte before the cast, so only the low byte picks the
            // HeroType.
            get
            {
                return (HeroType)(byte)this.ForHero;
            }

            // Stores the enum as a byte value in ForHero.
            set
            {
                this.ForHero = (byte)value;
            }
        }

        /// <summary>
        /// Orders quests for display. Equal ids compare as 0. The quest that QuestRouter is routing
        /// to comes before every other quest. After that, the larger Status enum value comes first,
        /// and the larger Id breaks ties. For example, two quests with the same status and ids 5
        /// and 9 sort as 9 and then 5.
        /// </summary>
        public int CompareTo(BaseQuest other)
        {
            if (this.Id == other.Id)
            {
                return 0;
            }

            // The routed quest is checked before the status, so it stays first whatever its status
            // is.
            var route = QuestRouter.RoutedQuest;
            if (route != null)
            {
                if (this.Id == route.Id)
                {
                    return -1;
                }

                if (other.Id == route.Id)
                {
                    return 1;
                }
            }

            // The comparison is negated to give descending order by status.
            var statusCmp = this.Status.CompareTo(other.Status);
            if (statusCmp != 0)
            {
                return -1 * statusCmp;
            }

            // Also negated, so newer (higher) ids come first when the statuses match.
            return -1 * this.Id.CompareTo(other.Id);
        }

        /// <summary>
        /// Typed readers over the data array. Each casts the stored object directly, so a slot
        /// holding a different type than the getter expects throws InvalidCastException.
        /// </summary>
        protected int GetDataInt(int index)
        {
            return (int)this.GetData(index);
        }

        protected byte GetDataByte(int index)
        {
            return (byte)this.GetData(index);
        }

        protected int[] GetDataIntArray(int index)
        {
            return (int[])this.GetData(index);
        }

        protected byte[] GetDataByteArray(int index)
        {
            return (byte[])this.GetData(index);
        }

        protected string GetDataString(int index)
        {
            return (string)this.GetData(index);
        }

        /// <summary>
        /// Decodes the data on first access, then returns the slot. The index must be within the
        /// count of GetDataDescription.
        /// </summary>
        private object GetData(int index)
        {
            this.CreateDataIfNotExists();
            return this.data[index];
        }

        /// <summary>
        /// Changes only the in-memory array. Binary keeps its old bytes until SaveBinary runs.
        /// </summary>
        protected void SetData(int index, object value)
        {
            this.CreateDataIfNotExists();
            this.data[index] = value;
        }

        private void CreateDataIfNotExists()
        {
            if (this.data == null)
            {
                // Decoding uses Binary. The description must therefore match the byte layout that
                // was written, or the slots are misread.
                this.data = this.GetDataDescription().ToObjects(this.Binary);
            }
        }

        /// <summary>
        /// Encodes the current data array back into Binary, using the same description used to
        /// decode it.
        /// </summary>
        protected void SaveBinary()
        {
            this.Binary = this.GetDataDescription().ToByteArray(this.data);
        }

        /// <summary>
        /// Returns a new empty list, so overrides can call the base and append to it.
        /// </summary>
        public virtual List<QuestRewardItem> GetReward()
        {
            return new List<QuestRewardItem>();
        }

        public virtual QuestType Type
        {
            get
            {
                return QuestType.None;
            }
        }

        /// <summary>
        /// Builds a text such as "Gold:250; Crystal:1; " from GetReward, with a trailing space
        /// after the last item.
        /// </summary>
        public string GetRewardStr()
        {
            var sb = new StringBuilder();
            foreach (var rItem in this.GetReward())
            {
                sb.AppendFormat("{0}:{1}; ", rItem.type.ToString(), rItem.data);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Turns reward entries into inventory items. Known reward types map to fixed item ids with
        /// the reward amount as the second argument. Every other type, including Item, passes the
        /// data value to the one-argument InvGameItem constructor.
        /// </summary>
        public List<InvGameItem> GetRewardItems()
        {
            var result = new List<InvGameItem>();
            foreach (var rItem in this.GetReward())
            {
                switch (rItem.type)
                {
                    case QuestRewardType.Experience:
                        result.Add(new InvGameItem(-5000, rItem.data));
                        break;
                    case QuestRewardType.Reputation:
                        result.Add(new InvGameItem(-6000, rItem.data));
                        break;
                    case QuestRewardType.Gold:
                        result.Add(new InvGameItem(-3000, rItem.data));
                        break;
                    case QuestRewardType.Crystal:
                        result.Add(new InvGameItem(-4000, rItem.data));
                        break;
                    case QuestRewardType.HealthPotion:
                        result.Add(new InvGameItem(22, rItem.data));
                        break;
                    case QuestRewardType.ManaPotion:
                        result.Add(new InvGameItem(23, rItem.data));
                        break;
                    case QuestRewardType.Teeth:
                        result.Add(new InvGameItem(-7000, rItem.data));
                        break;
                    default:
                        result.Add(new InvGameItem(rItem.data));
                        break;
                }
            }

            return result;
        }

        public virtual int GetTextId()
        {
            return 0;
        }

        public virtual NpcType GetNpc()
        {
            return NpcType.None;
        }

        /// <summary>
        /// The status used when AvailableTime holds no sentinel and is not in the future.
        /// MarkInitial and CanRefuse also read it.
        /// </summary>
        public virtual QuestStatus GetInitialStatus()
        {
            return QuestStatus.Available;
        }

        public virtual QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.MaxCharacterLevel;
        }

        // So intentionally no abstract
        protected virtual List<BaseDataType> GetDataDescription()
        {
            return new List<BaseDataType>();
        }

        /// <summary>Gets a value indicating whether local.</summary>
        public virtual bool IsLocal
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The sentinels are checked first, so -1 and -2 never reach the time comparison. A value
        /// greater than CustomDate.Now makes the quest NotAvailable. Anything else falls back to
        /// GetInitialStatus. For example, AvailableTime 1 (set by MarkAvailable) yields the initial
        /// status as long as Now is at least 1.
        /// </summary>
        public virtual QuestStatus Status
        {
            get
            {
                if (this.AvailableTime == AvailableTimeCompleted)
                {
                    return QuestStatus.Completed;
                }

                if (this.AvailableTime == AvailableTimeAccepted)
                {
                    return QuestStatus.Accepted;
                }

                if (this.AvailableTime > CustomDate.Now)
                {
                    return QuestStatus.NotAvailable;
                }

                return this.GetInitialStatus();
            }
        }

        public bool IsCompleted
        {
            get
            {
                return this.Status == QuestStatus.Completed;
            }
        }

        /// <summary>Gets a value indicating whether accepted.</summary>
        public bool IsAccepted
        {
            get
            {
                return this.Status == QuestStatus.Accepted;
            }
        }

        /// <summary>Gets a value indicating whether available.</summary>
        public bool IsAvailable
        {
            get
            {
                return this.Status == QuestStatus.Available;
            }
        }

        /// <summary>Gets a value indicating whether not available.</summary>
        public bool IsNotAvailable
        {
            get
            {
                return this.Status == QuestStatus.NotAvailable;
            }
        }

        /// <summary>Gets a value indicating whether is initial status.</summary>
        public bool IsInitialStatus
        {
            // True whenever the current status equals the status this quest type starts in,
            // whichever status that is.
            get
            {
                return this.Status == this.GetInitialStatus();
            }
        }

        /// <summary>Gets a value indicating whether can refuse.</summary>
        public virtual bool CanRefuse
        {
            // A quest can be refused only if it is accepted now and its type normally starts as
            // Available.
            get
            {
                return this.IsAccepted && this.GetInitialStatus() == QuestStatus.Available;
            }
        }

        /// <summary>Gets a value indicating whether is for random heroes.</summary>
        public virtual bool IsForRandomHeroes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Quests bound to HeroType.Any can be completed by every hero type.
        /// </summary>
        public bool CanComplete(HeroType heroType)
        {
            return this.ForHeroType == HeroType.Any || this.ForHeroType == heroType;
        }

        public void MarkCompleted()
        {
            this.AvailableTime = AvailableTimeCompleted;
        }

        public void MarkAccepted()
        {
            this.AvailableTime = AvailableTimeAccepted;
        }

        public void MarkAvailable()
        {
            this.AvailableTime = AvailableTimeAvailable;
        }

        /// <summary>
        /// Int32.MaxValue is larger than any int time, so Status reports NotAvailable.
        /// </summary>
        public void MarkNotAvailable()
        {
            this.AvailableTime = Int32.MaxValue;
        }

        /// <summary>Mark initial status.</summary>
        public void MarkInitial()
        {
            // Statuses without a case, such as NotAvailable, leave AvailableTime unchanged.
            switch (this.GetInitialStatus())
            {
                case QuestStatus.Accepted:
                    this.MarkAccepted();
                    break;
                case QuestStatus.Completed:
                    this.MarkCompleted();
                    break;
                case QuestStatus.Available:
                    this.MarkAvailable();
                    break;
            }
        }

        /// <summary>
        /// Looks up the key TextId plus ".name" in the "Quests" sheet. For example, TextId 103
        /// gives "103.name".
        /// </summary>
        public virtual string Name
        {
            get
            {
                return Language.Get(this.TextId + ".name", "Quests");
            }
        }

        public virtual string Description
        {
            get
            {
                // Completed quests show one of three generic texts, because Random.Range with ints
                // excludes its upper bound and gives 0, 1 or 2. The result can differ on each
                // read.
                return this.IsCompleted
                            ? Language.Get("DescriptionCompleted." + UnityEngine.Random.Range(0, 3), "Quests")
                            : Language.Get(this.TextId + ".description", "Quests");
            }
        }

        /// <summary>
        /// The base version logs an error-level message each time it is read and returns "None.",
        /// so each quest type is expected to override it.
        /// </summary>
        public virtual string Objective
        {
            get
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect objective for quest: {0}.", this);
                return "None.";
            }
        }

        public virtual VisualObjective VisualObjective
        {
            get
            {
                return null;
            }
        }

        /// <summary>Quest Destination.</summary>
        public RoutingDestination Destination
        {
            get
            {
                // If the current hero does not match the hero this quest needs, routing goes to
                // the ChangeLeader NPC first. There is no hero check when Hero.Unit is null or the
                // quest accepts any hero.
                if (Hero.Unit != null && this.ForHeroType != HeroType.Any && Hero.Unit.GetHeroType() != this.ForHeroType)
                {
                    return new RoutingDestination(NpcType.ChangeLeader);
                }

                // Completed, Available and None statuses route to the quest's own Npc. Every other
                // status, such as Accepted, uses the subclass's GetDestinationInternal.
                return this.IsCompleted || this.Status == QuestStatus.Available || this.Status == QuestStatus.None ? new RoutingDestination(this.Npc) : this.GetDestinationInternal();
            }
        }

        /// <summary>
        /// The default destination for quest types that don't override it.
        /// </summary>
        protected virtual RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.Mage);
        }

        /// <summary>
        /// Builds a quest from server data. The byte QuestType selects the subclass. An unknown
        /// type is logged and built as a DailyBonusQuestModel, so the caller always gets a quest
        /// back.
        /// </summary>
        public static BaseQuest Create(QuestResponseData data)
        {
            BaseQuest question;

            switch (data.QuestType)
            {
                case (byte)QuestType.DailyMission:
                    question = new DailyMissionQuestModel();
                    break;
                case (byte)QuestType.DailyRaid:
                    question = new DailyRaidQuestModel();
                    break;
                case (byte)QuestType.DailyTower:
                    question = new DailyTowerQuestModel();
                    break;
                case (byte)QuestType.DailyScroll:
                    question = new DailyScrollQuestModel();
                    break;
                case (byte)QuestType.DailyBonus:
                    question = new DailyBonusQuestModel();
                    break;
                case (byte)QuestType.NextLevel:
                    question = new NextLevelQuestModel();
                    break;
                case (byte)QuestType.NextMission:
                    question = new NextMissionQuestModel();
                    break;
                case (byte)QuestType.OnceMission:
                    question = new NpcMissionQuestModel();
                    break;
                case (byte)QuestType.OnceMonsterKill:
                    question = new NpcKillMobQuestModel();
                    break;
                case (byte)QuestType.OnceNpcTalk:
                    question = new NpcTalkQuestModel();
                    break;
                case (byte)QuestType.DailyTavernBonus:
                    question = new TavernHireQuestModel();
                    break;
                case (byte)QuestType.OffLineBonus:
                    question = new OfflineQuestModel();
                    break;
                case (byte)QuestType.GameEvent:
                    question = new GameEventQuestModel();
                    break;
                case (byte)QuestType.FreeGift:
                    question = new GiftQuestModel();
                    break;
                default:
                    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find quest for: {0}.", (QuestType)data.QuestType);
                    question = new DailyBonusQuestModel();
                    break;
            }

            // Copies the shared fields from the response. Available becomes AvailableTime, so the
            // server's sentinels and times drive Status.
            question.Id = data.Id;
            question.TextId = data.TextId;
            question.Npc = (NpcType)data.NPCType;
            question.RewardLevel = data.RewardLevel;
            question.AvailableTime = data.Available;
            question.ForHero = data.ForHero;
            // Decodes the response bytes directly into data. Binary is left unset, and the lazy
            // path never runs for quests built here.
            question.data = question.GetDataDescription().ToObjects(data.Data);
            Log.i("Create: " + question);

            return question;
        }

        /// <summary>
        /// Lists every data slot separated by spaces, after the shared fields. It is used by the
        /// log line in Create.
        /// </summary>
        public override string ToString()
        {
            string objStr = string.Empty;
            foreach (var o in this.data)
            {
                objStr += o + " ";
            }

            return string.Format(
                "Quest: Id={0}, Npc={1}, TextId={2}, Type={3}, Status={4}, RewardLevel={5}, AvailableTime={6}, Data={7}, ForHero={8}",
                this.Id,
                this.Npc,
                this.TextId,
                this.Type,
                this.Status,
                this.RewardLevel,
                this.AvailableTime,
                objStr,
                this.ForHeroType);
        }

        /// <summary>
        /// Appends to the given list and returns the same list, so calls can be chained.
        /// </summary>
        public static List<QuestRewardItem> AddItem(List<QuestRewardItem> reward, QuestRewardType rewardType, int data)
        {
            reward.Add(new QuestRewardItem(rewardType, data));
            return reward;
        }

        /// <summary>
        /// Adds Gold and then Crystal, each only when its amount is above zero. A Funds value with
        /// both amounts at zero leaves the list unchanged.
        /// </summary>
        public static List<QuestRewardItem> AddItem(List<QuestRewardItem> reward, Funds funds)
        {
            if (funds.Gold > 0)
            {
                AddItem(reward, QuestRewardType.Gold, funds.Gold);
            }

            if (funds.Crystal > 0)
            {
                AddItem(reward, QuestRewardType.Crystal, funds.Crystal);
            }

            return reward;
        }
    }
}
