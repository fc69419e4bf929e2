using System;
using Obravel.Operations;
using Obravel.Operations.Attribute;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class EnterTheTowerRequest : BaseRequest
    {
        public EnterTheTowerRequest()
        {

        }

        public EnterTheTowerRequest(bool isNew)
        {
            IsNew = isNew;
        }

        /// <summary>
        /// Description:   	bool: To start new Tower session
        /// Type:          	bool	
        /// Size:          	1
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 109, IsOptional = false)]
        public bool IsNew { get; set; }
    }
}
