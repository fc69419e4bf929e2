/*
 * Carries a server response: which operation it answers, a short return code and byte-keyed
 * parameters, with ToString giving a log-friendly form.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations
{
    public class CustomOperationResponse
    {
        public CustomOperationResponse()
        {
        }

        public CustomOperationResponse(byte operationCode, short returnCode, Dictionary<byte, object> parameters)
        {
            OperationCode = operationCode;
            ReturnCode = returnCode;
            Parameters = parameters;
        }

        public byte OperationCode { get; set; }
        /// <summary>
        /// BaseOperation.OnOperationResponse counts only 0 as success and sends every other value,
        /// including 1, to the fail callback.
        /// </summary>
        public short ReturnCode { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }

        public override string ToString()
        {
            return string.Format("[OperationCode={0}, ReturnCode={1}, Parameters={2}]", OperationCode, ReturnCode, Parameters.ToDebugString(""));
        }
    }
}
