using Common.Types;

namespace Common.Models.OffLine
{
    /// <summary>
    ///     The bonus a player gets back for coming back after being away (the push notification that called him).
    /// </summary>
    public static class OfflineBonusLibrary
    {
        public static Funds GetFunds(PushNotificationType type)
        {
            int n = (int) type;
            if (type >= PushNotificationType.Day1 && type <= PushNotificationType.Day4)
            {
                return new Funds(100 * (n + 1), n >= 2 ? 1 : 0);
            }
            if (type >= PushNotificationType.Week1 && type <= PushNotificationType.Week7)
            {
                int week = n - (int) PushNotificationType.Week1 + 1;
                return new Funds(500 * week, week);
            }
            if (type >= PushNotificationType.Regular1 && type <= PushNotificationType.Regular3)
            {
                return new Funds(200 * (n - (int) PushNotificationType.Regular1 + 1));
            }
            if (type == PushNotificationType.Daily || type == PushNotificationType.FreeGift)
            {
                return new Funds(200, 1);
            }
            return null;
        }
    }
}
