/*
 * Request naming a resource package by a byte, together with a storage version.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class StartBuyResourcesRequest : BaseRequest
	{
		public StartBuyResourcesRequest() { }

		public StartBuyResourcesRequest(byte resourcePackage, int storageVersion)
		{
			ResourcePackage = resourcePackage;
			StorageVersion = storageVersion;
		}

		/// <summary>
		/// Both are optional in the attribute but are plain value types, so an unset package or
		/// version reads as 0, exactly like an explicit 0.
		/// </summary>
		[DataMember(Code = (byte)162, IsOptional = true)]
        public byte ResourcePackage {get;set;}

        [DataMember(Code = (byte)77, IsOptional = true)]
        public int StorageVersion { get; set; }
	}
}
