/*
 * Request carrying one required byte revive number, so values range from 0 to 255 and default to 0
 * with the parameterless constructor.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ReviveRequest : BaseRequest
    {
        public ReviveRequest() { }

		public ReviveRequest(byte reviveNumber) 
        {
            ReviveNumber = reviveNumber;
        }

        [DataMember(Code = (byte)160, IsOptional = false)]
		public byte ReviveNumber {get;set;}
    }
}
