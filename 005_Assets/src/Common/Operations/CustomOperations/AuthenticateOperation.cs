/*
 * Defines client operations whose post-processing goes through PhotonPeerListener.
 * CustomBaseOperation fixes the operation code, error code and ChangePropertiesDTO types for all
 * of them. On construction, it binds its post-process handler to
 * PhotonPeerListener.Instance.UpdateChangedProperties. Each concrete operation pairs a request and
 * response type with its operation code and the error code that marks its failure.
 */
using Common.Operations.DataTransferObjects;
using Obravel.Common.Unity3d;
using Obravel.Logger.Unity3d;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public abstract class CustomBaseOperation<T, TR> : BaseOperation<T, TR, CustomOperationCode, CustomErrorCode, ChangePropertiesDTO>
        where T : BaseRequest
        where TR : BaseResponse
    {
        protected CustomBaseOperation()
        {
            // Binds to whatever PhotonPeerListener.Instance is at construction time, so that
            // instance must exist before any operation is created.
            OnPostProcessHandler = PhotonPeerListener.Instance.UpdateChangedProperties;
        }
    }

    public class AuthenticateOperation : CustomBaseOperation<Common.Operations.RequestAndResponse.AuthenticateRequest, Common.Operations.RequestAndResponse.AuthenticateResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Authenticate; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.AuthenticateFailed; }
        }

        /// <summary>
        /// Only this operation overrides IsEncrypted; the others leave it to the base class.
        /// </summary>
        protected override bool IsEncrypted
        {
            get { return true; }
        }
    }

    public class BuyItemOperation : CustomBaseOperation<Common.Operations.RequestAndResponse.BuyItemRequest, Common.Operations.RequestAndResponse.BuyItemResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.BuyItem; }
        }

        /// <summary>
        /// This operation reports failure as BuyItemFailed, while the StartBuyResources and
        /// BuyResources operations each use their own code.
        /// </summary>
        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.BuyItemFailed; }
        }
    }

    public class BuyResourcesOperation : CustomBaseOperation<Common.Operations.RequestAndResponse.BuyResourcesRequest, Common.Operations.RequestAndResponse.BuyResourcesResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.BuyResources; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.BuyResourcesFailed; }
        }
    }

    public class StartBuyResourcesOperation : CustomBaseOperation<Common.Operations.RequestAndResponse.StartBuyResourcesRequest, Common.Operations.RequestAndResponse.StartBuyResourcesResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.StartBuyResources; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.StartBuyResourcesFailed; }
        }
    }
}
