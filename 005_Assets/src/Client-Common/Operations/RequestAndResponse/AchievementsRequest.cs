/*
 * Asks for achievements and can carry one rating flag, stored as a short.
 */
using Common.Types;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AchievementsRequest : BaseRequest
    {
        public AchievementsRequest()
        {
        }

        /// <summary>
        /// The enum is cast to short. The parameterless constructor leaves Rating null.
        /// </summary>
        public AchievementsRequest(RatingFlagType rating)
        {
            Rating = (short)rating;
        }

        [DataMember(Code = 152)]
        public short? Rating { get; private set; }
    }
}
