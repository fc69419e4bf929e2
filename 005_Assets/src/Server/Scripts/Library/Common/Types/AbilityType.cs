/*
 * Byte-sized ability kinds; None is 3, so a default zero means Directional.
 */
namespace Common.Types
{
    public enum AbilityType : byte
    {
        Directional = 0,

        Escape = 1,

        Buff = 2,

        None = 3
    }
}
