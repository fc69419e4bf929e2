/*
 * Request that names the quest to complete by a long id under required code 170.
 * ChangeLocalQuestRequest uses the same code for its byte id.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class CompleteQuestRequest : BaseRequest
    {
        public CompleteQuestRequest()
        {
        }

        public CompleteQuestRequest(long questId)
        {
            QuestId = questId;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	long	
        /// Size:          	8
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 170, IsOptional = false)]
        public long QuestId { get; set; }		
    }
}
