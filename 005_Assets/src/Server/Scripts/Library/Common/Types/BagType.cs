/*
 * Byte bag grades; None is zero, the default for an unset value.
 */
namespace Common.Types
{
    public enum BagType : byte
    {
        None = 0,

        Normal = 1,

        Bronze = 2,

        Silver = 3,

        Gold = 4,
    }
}
