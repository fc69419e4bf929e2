/*
 * Byte codes; Daily is zero, while Any and None sit at 254 and 255.
 */
namespace Common.Types
{
    public enum PromotionType : byte
    {
        Daily = 0,

        OneTime = 1,

        Gift = 2,

        Any = 254,

        None = 255
    }
}
