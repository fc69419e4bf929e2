/*
 * Carries an incoming event's byte code and byte-keyed parameters, and formats both for logging.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations
{
    public class CustomEventData
    {
        public CustomEventData()
        {
        }

        public CustomEventData(byte code, Dictionary<byte, object> parameters)
        {
            Code = code;
            Parameters = parameters;
        }

        /// <summary>
        /// BaseOperation.OnEvent drops the event unless this equals the operation's own Code.
        /// </summary>
        public byte Code { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }

        public override string ToString()
        {
            return string.Format("[Code={0}, Parameters={1}]", Code, Parameters.ToDebugString(""));
        }
    }
}
