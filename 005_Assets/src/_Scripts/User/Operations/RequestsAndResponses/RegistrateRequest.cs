/*
 * Identification request carrying the application id, version and secret as optional strings, plus
 * a required name and token.
 */
using System;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Запрос идентификации
    /// </summary>
    public class RegistrateRequest : BaseRequest
    {
        public RegistrateRequest() { }

		/// <summary>
		/// Arguments are stored as given, nulls included, with no trimming or validation.
		/// </summary>
		public RegistrateRequest(string applicationId, string applicationVersion, string secret, string name, string token)        
        {
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            Secret = secret;
            Name = name;
            Token = token;
        }

        /// <summary>
        /// Codes 224, 220, 221, 195 and 194 are the same ones RegistrateResponse uses for its
        /// matching properties.
        /// </summary>
        [DataMember(Code = (byte)224, IsOptional = true)]
		public string ApplicationId {get;set;}

        [DataMember(Code = (byte)220, IsOptional = true)]
		public string ApplicationVersion {get;set;}

        [DataMember(Code = (byte)221, IsOptional = true)]
		public string Secret {get;set;}

        /// <summary>
        /// Code 195 also carries PartyName in HeroProfileResponse.
        /// </summary>
        [DataMember(Code = (byte)195, IsOptional = false)]
		public string Name {get;set;}

        [DataMember(Code = (byte)194, IsOptional = false)]
		public string Token {get;set;}
    }
}
