/*
 * Response holding an optional byte-keyed achievements dictionary under code 67, left unparsed.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AchievementsResponce : BaseResponse
    {
        public AchievementsResponce() { }

        public AchievementsResponce(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Null or absent when the sender omitted code 67, so check before reading.
        /// </summary>
        [DataMember(Code = 67, IsOptional = true)]
        public Dictionary<byte, object> Achievements { get; set; }
    }
}
