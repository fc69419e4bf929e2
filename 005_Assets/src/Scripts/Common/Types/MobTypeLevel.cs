/*
 * Packs a mob type into the high byte of a short and a level into the low byte, and unpacks them
 * again.
 */
namespace Common.Types
{
    public class MobTypeLevel
    {
        public MobTypeLevel()
        { }
        
        public MobTypeLevel(short s)
        {
            this.MobType = (MobType)(s >> 8);
            Level = (byte)s;
        }

        public MobTypeLevel(MobType mobType, byte level)
        {
            this.MobType = mobType;
            Level = level;
        }

        public MobType MobType { get; private set; }

        public byte Level { get; private set; }

        public short Combine()
        {
            return Combine(this.MobType, Level);
        }

        public static short Combine(MobType mobType, byte level)
        {
            // Example: mob type 2 and level 10 give 522; the short constructor turns 522 back into
            // 2 and 10.
            return (short)(((byte)mobType << 8) + level);
        }
    }  
}
