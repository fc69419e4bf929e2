/*
 * Reply to a single arena run that carries an optional finish code under code 71 and an optional
 * short ArenaPoint value under code 63.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;
using Common.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FinishSingleArenaResponse : BaseResponse
    {
        public FinishSingleArenaResponse() { }

        public FinishSingleArenaResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public FinishSingleArenaResponse(short areanPoint, byte? finishLevelCode)
        {
            // A null finish code leaves FinishLevelCode at 0, but the arena points are set either
            // way. For example, (15, null) gives ArenaPoint 15 and FinishLevelCode 0.
            if (finishLevelCode != null)
                FinishLevelCode = finishLevelCode.Value;
            ArenaPoint = areanPoint;
        }

        [DataMember(Code = 71, IsOptional = true)]
        public byte FinishLevelCode { get; private set; }

        [DataMember(Code = 63, IsOptional = true)]
        public Int16 ArenaPoint { get; private set; }
    }
}
