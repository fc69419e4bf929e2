/*
 * Holds a leader's name and event value plus an optional set of current-user fields, and turns
 * them into and out of a single message string through the base class's serialize helpers.
 * ToString writes either two items or six, and the string constructor reads back the same two
 * layouts, so one instance's output can rebuild an equal instance.
 */
using System;
using System.Globalization;

namespace Common.Helpers {
    public class GameEventInfoData : AbstractSerializeHelper
    {
        public GameEventInfoData()
        {
        }

        public GameEventInfoData(String leaderUserName, Int32 leaderEventValue)
        {
            LeaderUserName = leaderUserName;
            LeaderEventValue = leaderEventValue;
        }

        /// <summary>
        /// The current-user values may each be null; ToString writes them only when all four are
        /// set.
        /// </summary>
        public GameEventInfoData(String leaderUserName, Int32 leaderEventValue, String currentUserName, Int32? currentEventValue, Boolean ? currentIsRewarded, Int32? currentPosition)
            : this(leaderUserName, leaderEventValue)
        {
            LeaderUserName = leaderUserName;
            LeaderEventValue = leaderEventValue;
            CurrentUserName = currentUserName;
            CurrentEventValue = currentEventValue;
            CurrentIsRewarded = currentIsRewarded;
            CurrentPosition = currentPosition;

        }

        /// <summary>
        /// Fewer than two items leaves every property at its default. Exactly six items also fill
        /// the current fields, and any other count above two leaves them null. Text that does not
        /// parse as a number or boolean throws.
        /// </summary>
        public GameEventInfoData(string data) {
            string[] datas = DeSerializeMessage(data);
            if (datas.Length >= 2) {
                LeaderUserName = datas[0];
                LeaderEventValue = Int32.Parse(datas[1]);
                if (datas.Length == 6) {
                    CurrentUserName = datas[2];
                    CurrentEventValue = Int32.Parse(datas[3]);
                    // Boolean.ToString writes "True" or "False", which Boolean.Parse accepts, so
                    // this field round-trips.
                    CurrentIsRewarded = Boolean.Parse(datas[4]);
                    CurrentPosition = Int32.Parse(datas[5]);
                }
            }
        }

        public String LeaderUserName { get; set; }
        public Int32 LeaderEventValue { get; set; }

        /// <summary>
        /// The current fields have private setters, so outside code changes them only through
        /// SetCurrent or a constructor.
        /// </summary>
        public String CurrentUserName { get; private set; }
        public Int32? CurrentEventValue { get; private set; }
        public Boolean? CurrentIsRewarded { get; private set; }
        public Int32? CurrentPosition { get; private set; }

        public void SetCurrent(String currentUserName, Int32? currentEventValue, Boolean? currentIsRewarded, Int32? currentPosition) {
            CurrentUserName = currentUserName;
            CurrentEventValue = currentEventValue;
            CurrentIsRewarded = currentIsRewarded;
            CurrentPosition = currentPosition;
        }

        public override string ToString()
        {
            // Partial current data is dropped: with a user name set but CurrentPosition null, the
            // fall-through below writes only the two leader items.
            if (!String.IsNullOrEmpty(CurrentUserName))
            {
                if (CurrentEventValue != null)
                {
                    if (CurrentIsRewarded != null)
                    {
                        if (CurrentPosition != null)
                        {
                            return SerializeMessageFromArray(new[]
                                                                {
                                                                    LeaderUserName,
                                                                    LeaderEventValue.ToString(
                                                                        CultureInfo.InvariantCulture),
                                                                    CurrentUserName,
                                                                    CurrentEventValue.Value.ToString(
                                                                        CultureInfo.InvariantCulture),
                                                                    CurrentIsRewarded.Value.ToString(),
                                                                    CurrentPosition.Value.ToString(
                                                                        CultureInfo.InvariantCulture)
                                                                });
                        }
                    }
                }
            }

            // LeaderUserName goes in as is, even when null.
            return SerializeMessageFromArray(new[] { LeaderUserName, LeaderEventValue.ToString(CultureInfo.InvariantCulture) });
        }
    }
}
