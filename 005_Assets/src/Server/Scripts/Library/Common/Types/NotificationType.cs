/*
 * Byte codes 0 to 3; Push is zero and so the default.
 */
namespace Common.Types
{
    public enum NotificationType : byte
    {
        Push = 0,

        Message = 1,

        Gift = 2,

        SystemReward = 3
    }
}
