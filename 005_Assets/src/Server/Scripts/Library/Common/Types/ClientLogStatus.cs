/*
 * Byte codes 0 to 2; New is zero, the default.
 */
namespace Common.Types
{
    public enum ClientLogStatus : byte
    {
        New = 0,

        InProgress = 1,

        Resolved = 2
    }
}
