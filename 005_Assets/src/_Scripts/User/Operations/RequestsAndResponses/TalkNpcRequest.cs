/*
 * Request naming an NPC by a required byte under code 155, so values range from 0 to 255.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;

namespace Common.Operations.RequestAndResponse
{
	public class TalkNpcRequest : BaseRequest
	{
		public TalkNpcRequest() { }

		public TalkNpcRequest(byte npc)
		{
			Npc = npc;
		}

		[DataMember(Code = (byte)155, IsOptional = false)]
		public byte Npc { get; set; }
	}
}
