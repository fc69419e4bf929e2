/*
 * Short codes 0 to 16, one per job kind, contiguous and without aliases. CleanTask is zero and
 * therefore the default. Renumbering changes what any stored code means.
 */
namespace Common.Types
{
    public enum JobType : short
    {
        CleanTask = 0,

        GameEventRewardAndCleanTask = 1,

        GameEventTask = 2,

        GameEventToArchiveTask = 3,

        NotificationTaskSendTask = 4,

        OffLineTask = 5,

        PnsTask = 6,

        RatingSyncTask = 7,

        RatingTask = 8,

        UpdateLocalizationTask = 9,

        UserInfoSyncTask = 10,

        UserResetTask = 11,

        CleanExpiredTokensTask = 12,

        NotificationTaskExpireAndCloseTask = 13,

        OffLineCheckPeriodTask = 14,

        OffLineCheckCreateTask = 15,

        StorageCacheUpdateTask = 16
    }
}
