/*
 * Base for typed responses, filled from and flattened back to a byte-keyed parameter dictionary
 * through ServerOperationMapper.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations.RequestAndResponse
{
    public abstract class BaseResponse
    {
        protected BaseResponse()
        {

        }

        /// <summary>
        /// BaseOperation's generic CallHandler builds responses with
        /// Activator.CreateInstance(typeof(TR), dictionary), which binds to public constructors, so
        /// subclasses need a public constructor taking this dictionary.
        /// </summary>
        protected BaseResponse(Dictionary<byte, object> dictionary)
        {
            ServerOperationMapper.SetObjectFromDictionary<BaseResponse>(dictionary, this);
        }
        
        public Dictionary<byte, object> ToDictionary()
        {
            return ServerOperationMapper.ToDictionary<BaseResponse>(this);
        }

        public override string ToString()
        {
            return ToDictionary().ToDebugString($"{GetType().Name} - ");
        }
    }
}
