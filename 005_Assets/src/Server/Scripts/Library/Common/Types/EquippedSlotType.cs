/*
 * Slot bytes 0 to 11 with None as zero; RingN = 2 + N and ScrollN = 6 + N, so Scroll3 = 9.
 */
namespace Common.Types
{
    public enum EquippedSlotType : byte
    {
        None = 0,
        Weapon = 1,
        Armor = 2,
        Ring1 = 3,
        Ring2 = 4,
        Ring3 = 5,
        Ring4 = 6,
        Scroll1 = 7,
        Scroll2 = 8,
        Scroll3 = 9,
        Scroll4 = 10,
        Wings = 11
    }
}
