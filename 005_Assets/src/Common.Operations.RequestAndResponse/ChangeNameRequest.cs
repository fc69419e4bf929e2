/*
 * Request that carries the new name as a required string under code 195. The constructor stores
 * the string exactly as given.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeNameRequest : BaseRequest
    {
        public ChangeNameRequest()
        {
        }

        public ChangeNameRequest(string newName)
        {
            NewName = newName;
        }

        [DataMember(Code = 195, IsOptional = false)]
        public string NewName { get; set; }
    }
}
