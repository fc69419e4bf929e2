/*
 * Short priorities; Immediate is 0 and the default, Low is 3.
 */
namespace Common.Types
{
    public enum JobPriority : short
    {
        Immediate = 0,

        High = 1,

        Normal = 2,

        Low = 3
    }
}
