/*
 * Carries the client's login data: application id and version, a secret, the current hero level,
 * user id, client time and several optional integrity and authentication fields. Every field is
 * marked optional.
 */
using System;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AuthenticateRequest : BaseRequest
    {
        public AuthenticateRequest()
        {
        }

        /// <summary>
        /// Sets seven of the twelve properties. StorageVersion, VersionHash, CodeHash,
        /// ClientAuthenticationType and ClientAuthenticationData keep their defaults (zero or null)
        /// unless assigned afterwards through their public setters.
        /// </summary>
        public AuthenticateRequest(String applicationId,
                                   String applicationVersion,
                                   String secret,
                                   byte currentHeroLevel,
                                   String userId,
                                   String authParams,
                                   int clientTime)
        {
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            Secret = secret;
            CurrentHeroLevel = currentHeroLevel;
            UserId = userId;
            // The authParams argument lands in ClientAuthenticationParams, not in a property with
            // the same name.
            ClientAuthenticationParams = authParams;
            ClientTime = clientTime;
        }

        [DataMember(Code = 224, IsOptional = true)]
        public String ApplicationId { get; set; }

        [DataMember(Code = 220, IsOptional = true)]
        public String ApplicationVersion { get; set; }

        [DataMember(Code = 221, IsOptional = true)]
        public String Secret { get; set; }

        /// <summary>
        /// Code 182 matches MaxLevel in SingleArenaUserDTO. Because the type is a plain byte, an
        /// unsent value reads as 0, not null.
        /// </summary>
        [DataMember(Code = 182, IsOptional = true)]
        public byte CurrentHeroLevel { get; set; }

        [DataMember(Code = 225, IsOptional = true)]
        public String UserId { get; set; }

        [DataMember(Code = 95, IsOptional = true)]
        public int ClientTime { get; set; }

        [DataMember(Code = 77, IsOptional = true)]
        public int StorageVersion { get; set; }

        [DataMember(Code = 65, IsOptional = true)]
        public String VersionHash { get; set; }

        [DataMember(Code = 64, IsOptional = true)]
        public byte[] CodeHash { get; set; }

        /// <summary>
        /// Plain byte, so it defaults to 0 when unset.
        /// </summary>
        [DataMember(Code = 217, IsOptional = true)]
        public byte ClientAuthenticationType { get; set; }

        [DataMember(Code = 216, IsOptional = true)]
        public String ClientAuthenticationParams { get; set; }

        [DataMember(Code = 214, IsOptional = true)]
        public Object ClientAuthenticationData { get; set; }
    }
}
