/*
 * Request carrying one required 32-bit storage version under code 77, the same key
 * SyncStorageResponse uses for its Version.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SyncStorageRequest : BaseRequest
	{
		public SyncStorageRequest() { }

		public SyncStorageRequest(int version)
		{
			Version = version;
		}

		[DataMember(Code = (byte)77, IsOptional = false)]
        public int Version {get;set;}
	}
}
