/*
 * Response with no properties of its own; any content comes through the dictionary given to the
 * BaseResponse constructor.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class UploadClientLogsResponse : BaseResponse
	{
		public UploadClientLogsResponse() { }

		public UploadClientLogsResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

		
	}
}
