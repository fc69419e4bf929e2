/*
 * Request that reports the end of a single arena run. The completion flag under code 168, the
 * order number under code 88 and the finish code under code 71 are required; the level time under
 * code 69 is optional.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;
using System;

namespace Common.Operations.RequestAndResponse
{
    public class FinishSingleArenaRequest : BaseRequest
    {
        public FinishSingleArenaRequest()
        {
        }

        /// <summary>
        /// finishLevelCode is an int here, while FinishSingleArenaResponse returns code 71 as a
        /// byte. All four arguments are copied unchanged.
        /// </summary>
        public FinishSingleArenaRequest(bool isCompleted, float levelTime, short number, int finishLevelCode)
        {
            IsCompleted = isCompleted;
            LevelTime = levelTime;
            Number = number;
            FinishLevelCode = finishLevelCode;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	bool
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 168, IsOptional = false)]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Uses the same code 69 as the raid and tower requests, and is stored with no range check.
        /// </summary>
        [DataMember(Code = 69, IsOptional = true)]
        public float LevelTime { get; set; }

        /// <summary>
        /// Description: Order num      	
        /// Type:          	Int16	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 88, IsOptional = false)]
        public short Number { get; set; }

        /// <summary>
        /// Description: FinishlevelCode      	
        /// Type:          	int	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 71, IsOptional = false)]
        public int FinishLevelCode { get; set; }
    }
}
