/*
 * Request for the info list of one game event, identified by a long id under required code 132.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventInfoListRequest : BaseRequest
    {
        public GameEventInfoListRequest()
        {
        }

        /// <summary>
        /// The id is copied unchanged. The parameterless constructor leaves it at 0.
        /// </summary>
        public GameEventInfoListRequest(long gameEventId)
        {
            GameEventId = gameEventId;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	long	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 132, IsOptional = false)]
        public long GameEventId { get; set; }
    }
}
