/*
 * Storage key for dark tower floors. It is prefix byte 84 followed by the floor number, or the
 * prefix alone from the default constructor.
 */
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class DarkTowerSK : GridStorageKey<byte>
	{
	    public DarkTowerSK() : base(new byte[] { 84 })
		{ }

		public DarkTowerSK(byte floor) : base(new byte[] { 84, floor })
		{ }

        public override string ToViewString()
        {
            var content = (long)(Key >> 8);
            return string.Format("[{0}] ", content);
        }
    }
}
