/*
 * Byte codes 0 to 2; News is zero, so the default is News.
 */
namespace Common.Types
{
    public enum MessageType : byte
    {
        News = 0,
        Messages = 1,
        Events = 2
    }
}
