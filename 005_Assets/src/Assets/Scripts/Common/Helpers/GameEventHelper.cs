/*
 * Formats game event messages and works out a player's reward from their place in an event. Reward
 * maps the place to a period bucket through Intervals and fetches the matching reward record from
 * storage. It then scales that record by the supplied value, with minimum floors.
 */
using System;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Obravel.Logger;
using Obravel.Storage;
using System.Globalization;

namespace Common.Helpers {
	public class GameEventHelper : AbstractSerializeHelper {
		/// <summary>
		/// These are the upper bounds of the place buckets: places 1, 2–10, 11–100 and 101–1000 map
		/// to periods 0–3, and any later place maps to period 4.
		/// </summary>
		public static int[] Intervals = new[] {1, 10, 100, 1000};
        public static string SerializeMessage(Int64 id, Byte action, GameEventType gameEventType, Int32 time, Int32 killCount, String userName)
        {
            // Numbers use the invariant culture so the text is the same in every locale, and the
            // user name is passed unchanged.
            return SerializeMessageFromArray(new[] {id.ToString(CultureInfo.InvariantCulture), action.ToString(CultureInfo.InvariantCulture), ((byte) gameEventType).ToString(CultureInfo.InvariantCulture), time.ToString(CultureInfo.InvariantCulture), killCount.ToString(CultureInfo.InvariantCulture), userName});
		}

		/// <summary>
		/// Without a reward record, funds stay zero and reputation is 1. Otherwise each amount is
		/// the rounded product, raised to its minimum: multiplier 0.5, value 30 and minimum 10 give
		/// 15.
		/// </summary>
		public static void Reward(Int32 place, GameEventType eventType, Int32 value, out Funds funds, out Int32 reputation) {
			var data = GetRewardData(place, eventType);
			funds = new Funds(0, 0, 0);
			if (data == null) {
				reputation = 1;
				return;
			}

            funds.Set(data.Type, Math.Max((int)Math.Round(data.MultResources * value), data.MinResources));
            reputation = Math.Max((int)Math.Round(data.MultReputation * value), data.MinReputation);
		}

		private static GameEventRewardsGRSI GetRewardData(int place, GameEventType eventType) {
			Byte period = GetPeriod(place);
		    return GetGameEventRewards(new GameEventTypePeriod(eventType, period));
		}

		private static Byte GetPeriod(Int32 place) {
			var period = (byte) 0;
			for (; period < Intervals.Length; period++) {
				if (place <= Intervals[period]) {
					return period;
				}
			}
			return period;
		}

		#region GameEvents Storage
		public static GameEventsGSI GameEvents {
			get { return Storage.Get<GameEventsGSI>(new GameEventSK()); }
		}

		public static GameEventsGRSI GetGameEvent(GameEventType eventType) {
		    GameEventsGRSI result;
		    if (GameEvents.Values.TryGetValue(eventType, out result)) {
		        return result;
		    }

            Log.e("[GameEventHelper] GetGameEvent {0} not found", eventType);
            return null;
        }
		#endregion


		#region GameEventRewards Storage
		public static GameEventRewardsGSI GameEventRewards {
			get { return Storage.Get<GameEventRewardsGSI>(new GameEventRewardsSK()); }
		}


		public static GameEventRewardsGRSI GetGameEventRewards(GameEventTypePeriod type) {
			GameEventRewardsGRSI result = GameEventRewards.Get(type);
			if (result != null) {
				return result;
			}
            Log.e("[GameEventHelper] GetGameEventRewards {0} not found", type);
            return null;
		}
		#endregion
	}
}
