/*
 * String-keyed form of an operation response that ToDictionary flattens into a dictionary with
 * numeric string keys for code, return code, parameters and an optional debug message.
 */
using System.Collections.Generic;

namespace Obravel.Operations
{
    public class CustomOperationResponseJSON
    {
        public CustomOperationResponseJSON() { }

        public CustomOperationResponseJSON(byte operationCode, short returnCode, string debugMessage, Dictionary<string, object> parameters)
        {
            OperationCode = operationCode;
            ReturnCode = returnCode;
            DebugMessage = debugMessage;
            Parameters = parameters;
        }

        public byte OperationCode { get; set; }

        public short ReturnCode { get; set; }

        public string DebugMessage { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

        public Dictionary<string, object> ToDictionary()
        {
            // Parameters is stored under "3" even when it is null.
            var res = new Dictionary<string, object>
            {
                { "0", OperationCode },
                { "1", ReturnCode },
                { "3", Parameters }
            };

            // A null or empty message is left out, so the result has three keys ("0", "1", "3") or
            // four with "2".
            if (!string.IsNullOrEmpty(DebugMessage))
            {
                res.Add("2", DebugMessage);
            }

            return res;
        }
    }
}
