/*
 * Declares the rating-list operation, a generic-base subclass whose only behaviour is returning
 * its operation and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class RatingListOperation : CustomBaseOperation<RatingListRequest, RatingListResponse>
    {
        public RatingListOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.RatingList; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // RatingListFailed is always paired with the RatingList operation code.
            get { return CustomErrorCode.RatingListFailed; }
        }

        
    }
}
