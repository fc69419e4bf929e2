/*
 * Request that chooses what to list through two optional flags, news under code 93 and game events
 * under code 92. It also carries an optional language byte under code 117, which LanguageCode
 * casts to the enum.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;
using System;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventListRequest : BaseRequest
    {
        public GameEventListRequest()
        {
        }

        /// <summary>
        /// The three values are copied unchanged, and language stays a raw byte until LanguageCode
        /// is read.
        /// </summary>
        public GameEventListRequest(Boolean isNews, Boolean isGameEvents, byte language)
        {
            IsNews = isNews;
            IsGameEvents = isGameEvents;
            Language = language;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Boolean	
        /// Size:          	1
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 93, IsOptional = true)]
        public Boolean IsNews { get; set; }

        [DataMember(Code = 92, IsOptional = true)]
        public Boolean IsGameEvents { get; set; }

        [DataMember(Code = 117, IsOptional = true)]
        public byte Language { get; set; }

        /// <summary>
        /// Uses the same cast as ChangeLanguageRequest.LanguageCode, worked out on each read. If
        /// Language is never set, it yields the cast of 0.
        /// </summary>
        public Types.LanguageCode LanguageCode { get { return (LanguageCode)this.Language; } }
    }
}
