/*
 * Reply with an optional list of event info dictionaries under code 175 and an optional reward
 * flag under code 125.
 */
using System;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using System.Collections.Generic;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventInfoListResponse : BaseResponse
    {
        public GameEventInfoListResponse() { }

        public GameEventInfoListResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public GameEventInfoListResponse(List<Dictionary<byte, object>> gameEventInfos, Boolean? isRewarded)
        {
            // Null arguments are skipped, which leaves GameEventInfoes null and Rewarded false.
            // For example, (null, true) gives a null list with Rewarded set to true.
            if (gameEventInfos != null)
                GameEventInfoes = gameEventInfos;
            if (isRewarded != null)
                Rewarded = isRewarded.Value;
        }

        [DataMember(Code = 175, IsOptional = true)]
        public List<Dictionary<byte, object>> GameEventInfoes { get; private set; }

        [DataMember(Code = 125, IsOptional = true)]
        public Boolean Rewarded { get; private set; }
    }
}
