/*
 * Byte codes 0 to 2; zero, the default, is Gold.
 */
namespace Common.Types
{
    public enum AmountType : byte
    {
        Gold = 0,

        Crystal = 1,
        
        Teeth = 2
    }
}
