/*
 * Request that reports the end of a raid. Raid type, boss level, completion flag and the mob kill
 * map under code 158 are required, while location, finish code and level time are optional. The
 * constructor converts the RaidType and LocationType enums into the byte properties.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;
using System;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
    public class FinishRaidRequest : BaseRequest
    {
        public FinishRaidRequest()
        {
        }

        public FinishRaidRequest(RaidType raidType, byte raidBossLevel, LocationType? raidBossType,
            Dictionary<Int16, object> mobsKill, bool isCompleted, byte finishLevelCode, float levelTime)
        {
            RaidType = (byte) raidType;
            RaidBossLevel = raidBossLevel;
            // Location is assigned only when a boss type is given. If raidBossType is null,
            // Location keeps the byte default of 0.
            if (raidBossType.HasValue)
                Location = (byte) raidBossType;
            IsCompleted = isCompleted;
            FinishLevelCode = finishLevelCode;
            LevelTime = levelTime;
            MobsKill = mobsKill;
        }

        [DataMember(Code = 135, IsOptional = false)]
        public byte RaidType { get; set; }

        [DataMember(Code = 182, IsOptional = false)]
        public byte RaidBossLevel { get; set; }

        [DataMember(Code = 72, IsOptional = true)]
        public byte Location { get; set; }

        [DataMember(Code = 168, IsOptional = false)]
        public bool IsCompleted { get; set; }

        [DataMember(Code = 71, IsOptional = true)]
        public byte FinishLevelCode { get; set; }

        [DataMember(Code = 69, IsOptional = true)]
        public float LevelTime { get; set; }

        /// <summary>
        /// MobsKill is the only property here with a private setter, so code outside the class can
        /// change the map's contents but cannot reassign it. The map is stored by reference.
        /// </summary>
        [DataMember(Code = 158, IsOptional = false)]
        public Dictionary<Int16, object> MobsKill { get; private set; }
    }
}
