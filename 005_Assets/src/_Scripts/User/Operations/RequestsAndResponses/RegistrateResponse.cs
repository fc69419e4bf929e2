/*
 * Response with the same five properties and codes as RegistrateRequest, but with only a
 * parameterless constructor and public setters, so its values are assigned after creation.
 */
using System;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RegistrateResponse : BaseResponse
    {
        public RegistrateResponse() { }

        /// <summary>
        /// The first three may remain null; Name and Token are marked required.
        /// </summary>
        [DataMember(Code = (byte)224, IsOptional = true)]
        public string ApplicationId { get; set; }

        [DataMember(Code = (byte)220, IsOptional = true)]
        public string ApplicationVersion { get; set; }

        [DataMember(Code = (byte)221, IsOptional = true)]
        public string Secret { get; set; }

        [DataMember(Code = (byte)195, IsOptional = false)]
        public string Name { get; set; }

        [DataMember(Code = (byte)194, IsOptional = false)]
        public string Token { get; set; }
    }
}
