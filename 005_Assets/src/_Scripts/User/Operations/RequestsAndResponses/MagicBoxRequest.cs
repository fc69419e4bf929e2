/*
 * Request carrying one required 32-bit type id, which stays 0 when the parameterless constructor
 * is used and nothing is assigned.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class MagicBoxRequest : BaseRequest
    {
        public MagicBoxRequest() { }

		public MagicBoxRequest(int typeId) 
        {
            TypeId = typeId;
        }

        [DataMember(Code = (byte)184, IsOptional = false)]
		public int TypeId {get;set;}
    }
}
