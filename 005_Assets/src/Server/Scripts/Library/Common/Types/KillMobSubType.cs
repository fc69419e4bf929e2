/*
 * CountN is stored as N − 1, so Count3 = 2.
 */
namespace Common.Types
{
    public enum KillMobSubType : byte
    {
        Count1 = 0,

        Count2 = 1,

        Count3 = 2,

        Count4 = 3,

        Count5 = 4
    }
}
