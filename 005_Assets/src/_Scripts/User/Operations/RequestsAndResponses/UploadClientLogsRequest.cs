/*
 * Request uploading client log contents as raw bytes plus an optional text message.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UploadClientLogsRequest : BaseRequest
	{
		public UploadClientLogsRequest() { }

		/// <summary>
		/// The byte array is stored by reference; message may be null, since its code 157 is
		/// optional.
		/// </summary>
		public UploadClientLogsRequest(byte[] logBytes, string message)
		{
			LogBytes = logBytes;
            Message = message;
		}

		[DataMember(Code = (byte)108, IsOptional = false)]
        public byte[] LogBytes { get; set; }

        [DataMember(Code = (byte)157, IsOptional = true)]
        public string Message { get; set; }
	}
}
