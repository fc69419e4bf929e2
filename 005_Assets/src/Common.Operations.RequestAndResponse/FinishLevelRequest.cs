using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;
using System;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
    public class FinishLevelRequest : BaseRequest
    {
        public FinishLevelRequest()
        {
        }

        public FinishLevelRequest(short levelId, short gold, short crystal, byte bags, byte reviveCount, bool isCompleted, Int64[] usedItemIds, Dictionary<Int16, object> mobsKill, Int64[] killedHeroIds,
            byte bronzeBags, bool isSolo, byte finishLevelCode, float missionTimeSpent)
        {
            LevelId = levelId;
            Gold = gold;
            Crystal = crystal;
            Bags = bags;
            ReviveCount = reviveCount;
            IsCompleted = isCompleted;
            UsedItemIds = usedItemIds;
            MobsKill = mobsKill;
            KilledHeroIds = killedHeroIds;
            BronzeBags = bronzeBags;
            IsSolo = isSolo;
            FinishLevelCode = finishLevelCode;
            LevelTime = missionTimeSpent;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Int16	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 177, IsOptional = false)]
        public Int16 LevelId { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	Int16	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 192, IsOptional = false)]
        [Range(0, 32767)]
        public Int16 Gold { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	Int16	
        /// Size:          	1
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 191, IsOptional = true)]
        [Range(0, 32767)]
        public Int16 Crystal { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	byte	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 176, IsOptional = false)]
        [Range(0, 100)]
        public byte Bags { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	byte	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 160, IsOptional = false)]
        [Range(0, 100)]
        public byte ReviveCount { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	bool	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 168, IsOptional = false)]
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	long[]	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 175, IsOptional = false)]
        public long[] UsedItemIds { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	Dictionary<Int16,object>	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 158, IsOptional = false)]
        public Dictionary<Int16, object> MobsKill { get; private set; }

        [DataMember(Code = 180, IsOptional = true)]
        public Int64[] KilledHeroIds { get; private set; }

        [DataMember(Code = 73, IsOptional = true)]
        [Range(0, 100)]
        public byte BronzeBags { get; private set; }

        [DataMember(Code = 74, IsOptional = true)]
        public bool IsSolo { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	byte, (0-finish level, non zero - cancel level)
        /// Size:          	1
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 71, IsOptional = true)]
        public byte FinishLevelCode { get; private set; }

        [DataMember(Code = 69, IsOptional = true)]
        public float LevelTime { get; private set; }
    }
}
