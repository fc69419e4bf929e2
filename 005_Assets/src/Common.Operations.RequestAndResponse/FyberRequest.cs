/*
 * Request with one optional string, RalratiaCsCode, under code 86. It is set through the
 * constructor or the public setter.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class FyberRequest : BaseRequest
    {
        public FyberRequest()
        {
        }

        /// <summary>
        /// The string is stored as given, and null is kept as null.
        /// </summary>
        public FyberRequest(string ralratiaCsCode)
        {
                RalratiaCsCode = ralratiaCsCode;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	string	
        /// Size:          	?
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 86, IsOptional = true)]
        public string RalratiaCsCode { get; set; }		
    }
}
