/*
 * Storage key for the dark tower mob grid. It is prefix byte 85, then the floor, then the mob type
 * plus one. The default constructor holds the prefix alone.
 */
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class DarkTowerMobsSK : GridStorageKey
	{
	    public DarkTowerMobsSK()
			: base(new byte[] { 85 })
		{ }
		
		/// <summary>
		/// Mob type is stored plus one. For example, floor 2 with mob value 0 gives bytes 85, 2, 1.
		/// </summary>
		public DarkTowerMobsSK(byte floor, MobType mobType)
			: base(new byte[] { 85, floor, (byte)(mobType + 1) })
        { }

        /// <summary>
        /// The two bytes after the prefix, floor and mob, form the grid key.
        /// </summary>
        public override byte GridPrimaryKeyLength
        {
            get { return 2; }
        }

        public override string ToViewString()
        {
            var temp = (short)(Key >> 8);
            // Subtracting one undoes the shift applied in the constructor.
            var mobType = (MobType)(byte)((temp >> 8) - 1);
            var floor = (byte)temp;
            return string.Format("[{0}] - {1}", temp, new FloorMobType(floor, mobType));
        }
    }
}
