/*
 * Request that carries the chosen language as a raw byte under code 117. A read-only view casts
 * that byte to the LanguageCode enum.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLanguageRequest : BaseRequest
    {
        public ChangeLanguageRequest()
        {
        }

        public ChangeLanguageRequest(byte language)
        {
            Language = language;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	byte
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 117, IsOptional = false)]
        public byte Language { get; set; }

        /// <summary>
        /// The enum cast is worked out again on every read and never raises an error, so a byte
        /// with no matching member comes back as an undefined enum value.
        /// </summary>
        public Types.LanguageCode LanguageCode { get { return (LanguageCode)Language; } }
    }
}
