/*
 * Base for operations that send one request and route its reply. SendRequest stores the response
 * and fail callbacks, then passes the code and parameters to the static RequestAction, which must
 * be assigned first. OnOperationResponse checks the reply's code and calls the fail callback for
 * any non-zero return code, or the response handler otherwise, and PostProcess runs on both paths.
 * The generic subclass builds typed response and DTO objects from the parameter dictionary by
 * reflection and derives Code and ErrorCode from enum-typed properties.
 */
using System;
using System.Collections.Generic;
using Obravel.Logger;
using Obravel.Operations.DataTransferObjects;
using Obravel.Operations.RequestAndResponse;

namespace Obravel.Operations.CustomOperations
{
    public delegate void OperationResponseHandler(Dictionary<byte, object> response);
    public delegate void OperationResponseHandler<in T>(T response);
    public delegate void OperationCompleteHandler();
    public delegate void FailCallback(short returnCode);

    public abstract class BaseOperation
    {
        /// <summary>
        /// Static, so it is shared by every operation; while it is null any SendRequest throws
        /// NullReferenceException. It receives the code, the parameters and IsEncrypted, and its
        /// bool result is ignored.
        /// </summary>
        public static Func<byte, Dictionary<byte, object>, bool, bool> RequestAction { get; set; }

        protected FailCallback OnFail;

        /// <summary>
        /// Only the latest callback is kept, so a second SendRequest before a reply replaces the
        /// first one's handlers.
        /// </summary>
        OperationResponseHandler _onResponseResponseHandler;

        public abstract byte Code { get; }

        public abstract short ErrorCode { get; }

        protected void SendRequest(OperationResponseHandler onResponse, BaseRequest request, FailCallback onFail)
        {
            Log.i((object)request);
            SendRequest(onResponse, request.ToDictionary(), onFail);
        }

        public void SendRequest(OperationResponseHandler onResponse, Dictionary<byte, object> opParameters, FailCallback onFail)
        {
            // Callbacks are stored before RequestAction runs, so a reply delivered during that
            // call still finds them.
            _onResponseResponseHandler = onResponse;
            OnFail = onFail;
            RequestAction(Code, opParameters, IsEncrypted);
        }

        public void OnOperationResponse(CustomOperationResponse operationResponse)
        {
            // A reply for another code is logged and dropped, and no callback runs.
            if (operationResponse.OperationCode != Code)
            {
                Log.e("OnOperationResponse different operationCode: {0} Code: {1}", (BaseOperationCode)operationResponse.OperationCode, Code);
                return;
            }
            if (operationResponse.ReturnCode != (short)BaseErrorCode.Ok)
            {
                Log.e("OnOperationResponse code: {0} errorCode: {1}", (BaseOperationCode)operationResponse.OperationCode, operationResponse.ReturnCode);
                CallFailHandler(operationResponse.ReturnCode, operationResponse.Parameters);
                return;
            }

            CallOperationHandler(operationResponse);
        }

        private void CallOperationHandler(CustomOperationResponse operationResponse)
        {
            CallHandler(operationResponse.Parameters);
        }

        /// <summary>
        /// Events go through the same CallHandler as replies, so event parameters reach the
        /// response handler and PostProcess.
        /// </summary>
        public void OnEvent(CustomEventData eventData)
        {
            if (eventData.Code != Code)
            {
                Log.e("OnEvent different operationCode: {0} Code: {1}", (BaseOperationCode)eventData.Code, Code);
                return;
            }
            Log.i("OnEvent code: {0}", (BaseOperationCode)eventData.Code);
            CallEventHandler(eventData);
        }

        private void CallEventHandler(CustomEventData eventData)
        {
            CallHandler(eventData.Parameters);
        }
        
        /// <summary>
        /// PostProcess also runs on failure, with the error parameters; in the generic subclass it
        /// builds TR1 from them.
        /// </summary>
        protected virtual void CallFailHandler(short errorCode, Dictionary<byte, object> dictionary)
        {            
            if (OnFail != null)
                OnFail(errorCode);
            PostProcess(dictionary);
        }

        protected virtual void CallHandler(Dictionary<byte, object> dictionary)
        {
            if (_onResponseResponseHandler != null)
                _onResponseResponseHandler(dictionary);
            PostProcess(dictionary);
        }

        protected abstract void PostProcess(Dictionary<byte, object> dictionary);

        /// <summary>
        /// Passed as RequestAction's third argument; subclasses override it to send encrypted.
        /// </summary>
        protected virtual bool IsEncrypted => false;
    }

    /// <summary>
    /// T is the request, TR the response, T1 and T2 the enum types behind Code and ErrorCode, and
    /// TR1 the DTO handed to OnPostProcessHandler.
    /// </summary>
    public abstract class BaseOperation<T, TR, T1, T2, TR1> : BaseOperation
            where T : BaseRequest
            where TR : BaseResponse
            where T1 : struct 
            where T2 : struct
            where TR1 : BaseDTO
    {
        /// <summary>
        /// The CallHandler override reads this typed field, not the base class's untyped handler.
        /// </summary>
        protected OperationResponseHandler<TR> OnResponseHandler;

        public Action<TR1> OnPostProcessHandler { get; set; }

        protected abstract T1 CodeType { get; }

        protected abstract T2 ErrorCodeType { get; }

        public void SendRequest(OperationResponseHandler<TR> onResponse, T request, FailCallback onFail)
        {
            Log.i((object)request);
            SendRequest(onResponse, request.ToDictionary(), onFail);
        }

        /// <summary>
        /// Callbacks may be null; PostProcess still runs when the reply arrives.
        /// </summary>
        protected void SendRequest(OperationResponseHandler<TR> onResponse, Dictionary<byte, object> opParameters = null, FailCallback onFail = null)
        {
            OnResponseHandler = onResponse;
            OnFail = onFail;
            RequestAction(Code, opParameters, IsEncrypted);
        }

        protected override void CallHandler(Dictionary<byte, object> dictionary)
        {
            if (OnResponseHandler != null)
            {
                // The response object is built only when a handler is set; TR needs a public
                // constructor taking the dictionary.
                var response = (TR)Activator.CreateInstance(typeof(TR), dictionary);
                Log.i((object)response);
                OnResponseHandler(response);
            }
            PostProcess(dictionary);
        }

        protected override void PostProcess(Dictionary<byte, object> dictionary)
        {
            // Runs after every reply, success or fail, so OnPostProcessHandler must be assigned
            // before one arrives, and TR1 needs a public dictionary constructor.
            var result = (TR1) Activator.CreateInstance(typeof(TR1), dictionary);
            Log.i((object)result);
            OnPostProcessHandler(result);
        }

        /// <summary>
        /// Convert.ToByte goes through the enum's IConvertible, so BaseOperationCode.Ping gives
        /// 249; a value outside 0–255 throws OverflowException.
        /// </summary>
        public override byte Code => Convert.ToByte(CodeType);

        /// <summary>
        /// Converted the same way; BaseErrorCode.GameFull gives 32765.
        /// </summary>
        public override short ErrorCode => Convert.ToInt16(ErrorCodeType);
    }
}
