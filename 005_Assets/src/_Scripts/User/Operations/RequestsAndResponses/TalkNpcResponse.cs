/*
 * Response carrying a list of byte-keyed item dictionaries under required code 175.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class TalkNpcResponse : BaseResponse
	{
		public TalkNpcResponse() { }

		public TalkNpcResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public TalkNpcResponse(List<Dictionary<byte, object>> items)
        {
			Items = items;
        }
		
		/// <summary>
		/// The setter is public, so Items can be replaced after construction.
		/// </summary>
		[DataMember(Code = (byte)175, IsOptional = false)]
		public List<Dictionary<byte, object>> Items { get; set; }
	}
}
