/*
 * Binds talk-to-NPC request and response types to the generic base with a constant operation code
 * and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class TalkNpcOperation : CustomBaseOperation<TalkNpcRequest, TalkNpcResponse>
    {
        public TalkNpcOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.TalkNpc; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // TalkNpcFailed is fixed and pairs with the TalkNpc code.
            get { return CustomErrorCode.TalkNpcFailed; }
        }

        
    }
}
