/*
 * Packs a castle number into the low 16 bits of one int and a hero level into bits 16 to 23.
 */
namespace Common.Types
{
    public struct CastleNumberHeroLevel
    {
        public short CastleNumber;
        public byte HeroLevel;

        /// <summary>
        /// upper cell - heroLevel
        /// lower cell - castle
        /// </summary>
        public CastleNumberHeroLevel(int value)
        {
            CastleNumber = (short)value;
            HeroLevel = (byte)(value >> 16);
        }
        public int GetCastleNumberHeroLevel
        {
            // Example: HeroLevel 3 and CastleNumber 7 give 196615.
            get { return (HeroLevel << 16 | CastleNumber); }
        }
    }
}
