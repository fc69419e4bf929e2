/*
 * Short event states 0 to 5; Active is zero, the default value.
 */
namespace Common.Types
{
    public enum GameEventStateType : short
    {
        Active = 0,

        InProgressForFinish = 1,

        Finished = 2,

        WaitForReward = 3,

        InProgressForReward = 4,

        Rewarded = 5
    }
}
