/*
 * Request that reports the end of one tower level. The level number under code 182 is marked Range
 * 1 to 100, the seconds value under code 112 is marked Range 1 to 60, and these two plus the
 * completion flag under code 168 are required; the level time under code 69 is optional.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;
using System;

namespace Common.Operations.RequestAndResponse
{
    public class FinishTowerLevelRequest : BaseRequest
    {
        public FinishTowerLevelRequest()
        {
        }

        /// <summary>
        /// seconds and levelTime are separate floats stored under codes 112 and 69. Only Seconds
        /// carries a Range attribute, so a levelTime of 75.5 is stored as given, while a Seconds
        /// value of 75.5 would lie outside its marked range.
        /// </summary>
        public FinishTowerLevelRequest(short towerLevel, float seconds, bool isCompleted, float levelTime)
        {
            TowerLevel = towerLevel;
            Seconds = seconds;
            IsCompleted = isCompleted;
            LevelTime = levelTime;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Int16	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 182, IsOptional = false)]
        [Range(1, 100)]
        public Int16 TowerLevel { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	float	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 112, IsOptional = false)]
        [Range(1, 60)]
        public float Seconds { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	bool	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 168, IsOptional = false)]
        public bool IsCompleted { get; set; }

        [DataMember(Code = 69, IsOptional = true)]
        public float LevelTime { get; set; }
    }
}
