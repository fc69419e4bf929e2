/*
 * Response giving a finish level code and an arena place number, both required and set together by
 * the two-value constructor.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class StartSingleArenaResponse : BaseResponse
	{
		public StartSingleArenaResponse() { }

		public StartSingleArenaResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public StartSingleArenaResponse(byte finishLevelCode, short number)
        {
            FinishLevelCode = finishLevelCode;            
            Number = number;
        }

        /// <summary>
        /// A single byte under code 71, passed through as is and not interpreted here.
        /// </summary>
        [DataMember(Code = (byte)71, IsOptional = false)]
        public byte FinishLevelCode {get; private set;}

        /// <summary>
        /// Место на арене
        /// </summary>
        [DataMember(Code = (byte)88, IsOptional = false)]
		public short Number { get; private set; }
	}
}
