/*
 * Int codes 0 to 3 that differ from BagType: Bronze is 1 here and 2 there.
 */
namespace Common.Types
{
    public enum MysteryBagType
    {
        MysteryBagCommon = 0,

        MysteryBagBronze = 1,

        MysteryBagSilver = 2,

        MysteryBagGold = 3
    }
}
