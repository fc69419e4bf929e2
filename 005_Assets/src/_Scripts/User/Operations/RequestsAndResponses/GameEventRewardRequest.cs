/*
 * Request carrying one required 64-bit game event id; the parameterless constructor leaves it at 0
 * until the public setter assigns it.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventRewardRequest : BaseRequest
    {
        public GameEventRewardRequest() { }

        public GameEventRewardRequest(
			long gameEventId) 
        {
            this.GameEventId = gameEventId;
        }

        [DataMember(Code = (byte)132, IsOptional = false)]
        public long GameEventId { get; set; }
    }
}
