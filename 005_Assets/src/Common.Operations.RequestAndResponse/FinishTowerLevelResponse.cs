/*
 * Reply to a finished tower level with two required ints. TowerInfo goes under code 111, and
 * SocialShareBonus goes under code 91, the same code FinishRaidResponse uses for its bonus.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;
using Common.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FinishTowerLevelResponse : BaseResponse
    {
        public FinishTowerLevelResponse() { }
        public FinishTowerLevelResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// The parameter socialSharedBonus feeds the SocialShareBonus property. Both values are
        /// copied unchanged.
        /// </summary>
        public FinishTowerLevelResponse(int towerInfo, int socialSharedBonus)
        {
            TowerInfo = towerInfo;
            SocialShareBonus = socialSharedBonus;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	int
        /// Size:          	4
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 111, IsOptional = false)]
        public Int32 TowerInfo { get; private set; }

        [DataMember(Code = 91, IsOptional = false)]
        public Int32 SocialShareBonus { get; private set; }
    }
}
