/*
 * Returns a list of castle level entries, each one a byte-keyed dictionary, under required code
 * 175. It can be built empty, from a raw dictionary passed to BaseResponse, or from a prepared
 * list.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class CastleLevelInfoResponse : BaseResponse
    {
        public CastleLevelInfoResponse() { }

        public CastleLevelInfoResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// The list is stored by reference, so later changes to the caller's list show through
        /// Levels.
        /// </summary>
        public CastleLevelInfoResponse(List<Dictionary<byte, object>> levels)
        {
            Levels = levels;
        }

        [DataMember(Code = 175, IsOptional = false)]
        public List<Dictionary<byte, object>> Levels { get; private set; }
    }
}
