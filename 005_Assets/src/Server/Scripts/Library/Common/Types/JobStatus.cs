/*
 * Short job states 0 to 3; Pending is zero, the default.
 */
namespace Common.Types
{
    public enum JobStatus : short
    {
        Pending = 0,

        InProgress = 1,

        Completed = 2,

        Failed = 3,
    }
}
