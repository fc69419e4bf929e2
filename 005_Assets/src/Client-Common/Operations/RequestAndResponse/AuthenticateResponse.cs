/*
 * Login reply with a required queue position plus an optional secret, state byte, client time and
 * castle flag.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AuthenticateResponse : BaseResponse
    {
        public AuthenticateResponse()
        { }

        public AuthenticateResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        { }

        /// <summary>
        /// The only field marked required, so every valid reply must include code 223.
        /// </summary>
        [DataMember(Code = 223, IsOptional = false)]
        public int QueuePosition { get; set; }

        [DataMember(Code = 221, IsOptional = true)]
        public String Secret { get; set; }

        [DataMember(Code = 122, IsOptional = true)]
        public byte AuthState { get; set; }

        [DataMember(Code = 95, IsOptional = true)]
        public int ClientTime { get; set; }

        /// <summary>
        /// Nullable, so a reply without code 75 leaves it null rather than false.
        /// </summary>
        [DataMember(Code = 75, IsOptional = true)]
        public bool? IsCastleOff { get; set; }
    }
}
