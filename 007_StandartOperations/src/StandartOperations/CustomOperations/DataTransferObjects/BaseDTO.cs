/*
 * Base for data objects built from and flattened to byte-keyed dictionaries through
 * ServerOperationMapper; BaseOperation's PostProcess creates subclasses through the dictionary
 * constructor.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations.DataTransferObjects
{
    public class BaseDTO {

        public BaseDTO() {}

        public BaseDTO(Dictionary<byte, object> dictionary)
        {
            // The mapper inspects the runtime type, so a subclass's DataMember properties are
            // filled even though T is BaseDTO.
            ServerOperationMapper.SetObjectFromDictionary<BaseDTO>(dictionary, this);
        }

        public Dictionary<byte, object> ToDictionary()
        {
            return ServerOperationMapper.ToDictionary<BaseDTO>(this);
        }

        public override string ToString()
        {
            return ToDictionary().ToDebugString($"{GetType().Name} - ");
        }
    }
}
