/*
 * Storage key for game events. It is prefix 86 followed by the event type plus one, and the prefix
 * alone from the default constructor.
 */
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GameEventSK : GridStorageKey<GameEventType>
	{
	    public GameEventSK() : base(new byte[] { 86 })
		{ }

		public GameEventSK(GameEventType gameEventType) : base(new byte[] { 86, (byte)(gameEventType + 1) })
		{ }

        public override string ToViewString()
        {
            // Subtracting one undoes the plus-one shift applied in the constructor.
            var content = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", content, (GameEventType)(byte)content);
        }
    }
}
