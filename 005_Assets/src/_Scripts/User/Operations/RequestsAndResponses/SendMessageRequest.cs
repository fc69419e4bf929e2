/*
 * Request carrying an id and the message text, both required.
 */
using Common.Operations.DataTransferObjects.Interfaces;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SendMessageRequest : BaseRequest
    {
        public SendMessageRequest() { }

        /// <summary>
        /// Both values are stored as given; a null or empty message is not rejected here.
        /// </summary>
        public SendMessageRequest(long id, string message)
        {
            Id = id;
            Message = message;
        }

        /// <summary>
        /// Id в зависимости от типа сообщения <see cref="MessageType"/>
        /// </summary>
        [DataMember(Code = (byte)225, IsOptional = false)]
        public long Id { get; set; }

        /// <summary>
        /// Code 157 also carries Message in UploadClientLogsRequest, where it is optional.
        /// </summary>
        [DataMember(Code = (byte)157, IsOptional = false)]
        public string Message { get; set; }
    }
}
