/*
 * Byte chest kinds; values differ from same-named BaseItemType members, for example 1 versus 191.
 */
namespace Common.Types
{
    public enum ChestItemType : byte
    {
        GemChestRegular = 1,

        GemChestCrystal = 2,

        GearChestRegular = 20,

        GearChestCrystal = 21,

        GearChestLegendary = 22
    }
}
