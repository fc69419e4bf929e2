/*
 * Request that sets the status of a local quest. The quest's byte id is required under code 170,
 * and the status byte is optional under code 104; the status is read back as LocalQuestStatus.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLocalQuestRequest : BaseRequest
    {
        public ChangeLocalQuestRequest()
        {
        }

        /// <summary>
        /// Both values are stored as plain bytes. The enum meaning of status is applied only when
        /// LocalQuestStatus is read.
        /// </summary>
        public ChangeLocalQuestRequest(byte id, byte status)
        {
            Id = id;
            Status = status;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	byte	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 170, IsOptional = false)]
        public byte Id { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	byte	
        /// Size:          	1
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 104, IsOptional = true)]
        public byte Status { get; set; }

        /// <summary>
        /// Worked out from Status on each read, so a later change to Status shows here. After the
        /// parameterless constructor it reflects the cast of 0.
        /// </summary>
        public LocalQuestStatus LocalQuestStatus
        {
            get { return (LocalQuestStatus)Status; }
        }
    }
}
