/*
 * Request carrying an array of string ids under required code 175; the array is stored by
 * reference, not copied.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UpdateSocialFriendsRequest : BaseRequest
	{
		public UpdateSocialFriendsRequest() { }

		public UpdateSocialFriendsRequest(string[] ids) { Ids = ids; }

		[DataMember(Code = (byte)175, IsOptional = false)]
        public string[] Ids {get;set;}		
	}
}
