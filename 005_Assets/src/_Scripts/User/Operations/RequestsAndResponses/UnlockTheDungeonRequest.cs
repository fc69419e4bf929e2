/*
 * Request naming a dungeon type by a required byte under code 76, so values range from 0 to 255.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UnlockTheDungeonRequest : BaseRequest
	{
		public UnlockTheDungeonRequest() { }

		public UnlockTheDungeonRequest(byte dungeonType)
		{
			DungeonType = dungeonType;
		}

		[DataMember(Code = (byte)76, IsOptional = false)]
		public byte DungeonType { get; set; }
	}
}
