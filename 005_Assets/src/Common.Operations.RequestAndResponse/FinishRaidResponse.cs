/*
 * Reply to a finished raid. It carries an optional item list under code 175, a required int social
 * share bonus under code 91 and an optional finish code under code 71.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;
using Common.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FinishRaidResponse : BaseResponse
    {
        public FinishRaidResponse() { }

        public FinishRaidResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public FinishRaidResponse(List<Dictionary<byte, object>> items, Int32 socialShareBonus, byte? finishLevelCode)
        {
            Items = items;
            SocialShareBonus = socialShareBonus;
            // A null finish code leaves FinishLevelCode at 0. For example, (items, 50, null) and
            // (items, 50, 0) give the same FinishLevelCode, so a reader cannot tell the two apart.
            if (finishLevelCode != null)
                FinishLevelCode = finishLevelCode.Value;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	List<Dictionary<byte, object>>
        /// Size:          	?
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 175, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	Int32
        /// Size:          	4
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 91, IsOptional = false)]
        public Int32 SocialShareBonus { get; private set; }

        /// <summary>
        /// Code 71 and the byte type match FinishRaidRequest.FinishLevelCode.
        /// </summary>
        [DataMember(Code = 71, IsOptional = true)]
        public byte FinishLevelCode { get; private set; }
    }
}
