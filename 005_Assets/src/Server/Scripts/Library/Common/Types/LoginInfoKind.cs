/*
 * Byte login kinds 0 to 3; Guest is zero, the default.
 */
namespace Common.Types
{
    public enum LoginInfoKind : byte
    {
        Guest = 0,

        Facebook = 1,

        XBox = 2,

        Steam = 3
    }
}
