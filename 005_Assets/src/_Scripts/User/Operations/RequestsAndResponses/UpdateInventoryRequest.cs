/*
 * Request carrying an inventory as an array of Photon Hashtables under code 179, together with a
 * hero type byte under code 188.
 */
using ExitGames.Client.Photon;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateInventoryRequest : BaseRequest
	{
		public UpdateInventoryRequest() { }

        /// <summary>
        /// The array is stored by reference, not copied.
        /// </summary>
        public UpdateInventoryRequest(Hashtable[] inventory, byte heroType)
        {
            Inventory = inventory;
            HeroType = heroType;
        }

        [DataMember(Code = (byte)179, IsOptional = false)]
		public Hashtable[] Inventory {get;private set;}

        [DataMember(Code = (byte)188, IsOptional = false)]
        public byte HeroType { get; private set; }
	}
}
