/*
 * Request carrying base items as an array of Photon Hashtables under code 175, kept by reference
 * and not replaceable from outside after construction.
 */
using ExitGames.Client.Photon;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateBaseItemsRequest : BaseRequest
	{
		public UpdateBaseItemsRequest() { }

        public UpdateBaseItemsRequest(Hashtable[] baseItems)
        {
            BaseItems = baseItems;
        }

        [DataMember(Code = (byte)175, IsOptional = false)]
        public Hashtable[] BaseItems { get; private set;}

	}
}
