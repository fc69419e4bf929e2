/*
 * Request that names the hero to switch to by a long id, sent as a required field under code 193.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeHeroRequest : BaseRequest
    {
        /// <summary>
        /// Leaves HeroId at 0 until the public setter assigns it, since no default is given.
        /// </summary>
        public ChangeHeroRequest()
        {
        }

        public ChangeHeroRequest(long heroId)
        {
            HeroId = heroId;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	long	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 193, IsOptional = false)]
        public long HeroId { get; set; }
    }
}
