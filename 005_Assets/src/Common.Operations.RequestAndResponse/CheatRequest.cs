/*
 * Request that carries two optional int values: experience under code 187 and level progress under
 * code 177.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class CheatRequest : BaseRequest
    {
        public CheatRequest()
        {
        }

        /// <summary>
        /// Both arguments are copied unchanged. Zero or negative values are not rejected here.
        /// </summary>
        public CheatRequest(int experience, int levelProgress)
        {
            Experience = experience;
            LevelProgress = levelProgress;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Int32	
        /// Size:          	1
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 187, IsOptional = true)]
        public int Experience { get; set; }

		/// <summary>
		/// Description:   	
		/// Type:          	Int32	
		/// Size:          	1
		/// IsOptional:    	True
		/// </summary>
		[DataMember(Code = 177, IsOptional = true)]
		public int LevelProgress { get; set; }
	}
}
