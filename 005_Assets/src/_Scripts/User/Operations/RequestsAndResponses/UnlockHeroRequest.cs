/*
 * Request naming a hero type by a required byte under code 188, the same key used for HeroType in
 * HeroProfileResponse.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UnlockHeroRequest : BaseRequest
	{
		public UnlockHeroRequest() { }

		public UnlockHeroRequest(byte heroType)
		{
			HeroType = heroType;
		}

		[DataMember(Code = (byte)188, IsOptional = false)]
		public byte HeroType { get; set; }
	}
}
