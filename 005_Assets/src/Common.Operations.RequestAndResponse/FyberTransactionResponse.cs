/*
 * Reply to a transaction. It carries a required transaction id string under code 88 and an
 * optional list of byte-keyed item dictionaries under code 175.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using System;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
    public class FyberTransactionResponce : BaseResponse
    {
        public FyberTransactionResponce() { }

        public FyberTransactionResponce(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// TransactionId has a public setter and Items does not, so outside code can replace the id
        /// after construction but not the list. The list is stored by reference.
        /// </summary>
        public FyberTransactionResponce(string transactionId, List<Dictionary<byte, object>> items)
        {
            TransactionId = transactionId;
            Items = items;
        }

        /// <summary>
        /// Descriptions: Transaction Id
        /// Type: String
        /// IsOptional: false
        /// </summary>
        [DataMember(Code = 88, IsOptional = false)]
        public string TransactionId { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	List<Dictionary<byte, object>>
        /// Size:          	?
        /// IsOptional:    	True
        /// </summary>
        [DataMember(Code = 175, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }
    }
}
