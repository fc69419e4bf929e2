/*
 * Response carrying dungeon information as a raw byte array under required code 80, left
 * uninterpreted here.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class UnlockTheDungeonResponse : BaseResponse
	{
		public UnlockTheDungeonResponse() { }

		public UnlockTheDungeonResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

		/// <summary>
		/// The array is stored by reference, not copied.
		/// </summary>
		public UnlockTheDungeonResponse(byte[] dungeonInfo)
		{
			DungeonInfo = dungeonInfo;
		}

		[DataMember(Code = (byte)80, IsOptional = false)]
		public byte[] DungeonInfo { get; set; }
	}
}
