/*
 * Response with no properties of its own; any content comes through the dictionary given to the
 * BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UpgradeSkillResponse : BaseResponse
	{
		public UpgradeSkillResponse() { }

		public UpgradeSkillResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }				
	}
}
