/*
 * Storage key for event rewards. It is prefix 87, then the event type plus one, then the period
 * plus one.
 */
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GameEventRewardsSK : GridStorageKey
	{
	    public GameEventRewardsSK()
			: base(new byte[] { 87 })
		{ }
		
		/// <summary>
		/// Both parts are shifted up by one. For example, event value 0 and period 2 give bytes 87,
		/// 1, 3. The byte cast makes period 255 wrap to 0.
		/// </summary>
		public GameEventRewardsSK(GameEventType eventType, byte period)
			: base(new byte[] { 87, (byte)(eventType + 1), (byte)(period + 1) })
        { }

        public override byte GridPrimaryKeyLength
        {
            get { return 2; }
        }

        public override string ToViewString()
        {
            var temp = (short)(Key >> 8);
            // Subtracting one from each part undoes the constructor's shift.
            var period = (byte)((temp >> 8) - 1);
            var floor = (GameEventType)(byte)((byte)temp - 1);
            return string.Format("[{0}] - {1}", temp, new GameEventTypePeriod(floor, period));
        }
    }
}
