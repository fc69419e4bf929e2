/*
 * Ties change-relation requests and responses to the generic operation base by returning a
 * constant operation code and a constant error code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class ChangeRelationOperation : CustomBaseOperation<ChangeRelationRequest, ChangeRelationResponse>
    {
        public ChangeRelationOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeRelation; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // ChangeRelationFailed is the failure code returned for this class on every read.
            get { return CustomErrorCode.ChangeRelationFailed; }
        }

        
    }
}
