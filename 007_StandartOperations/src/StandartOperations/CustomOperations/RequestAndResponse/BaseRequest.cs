/*
 * Base for outgoing requests; ToDictionary turns the runtime subclass's DataMember properties into
 * the byte-keyed parameters that BaseOperation sends.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations.RequestAndResponse
{
    public abstract class BaseRequest
    {
        protected BaseRequest()
        {

        }
        
        public Dictionary<byte, object> ToDictionary()
        {
            return ServerOperationMapper.ToDictionary<BaseRequest>(this);
        }

        public override string ToString()
        {
            return ToDictionary().ToDebugString($"{GetType().Name} - ");
        }
    }
}
