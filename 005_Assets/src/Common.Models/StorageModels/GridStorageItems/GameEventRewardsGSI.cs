/*
 * Reward grid keyed by (game event type, period) pairs. For every GameEventType it generates
 * periods from 0 through GameEventHelper.Intervals.Length inclusive, which is one more period than
 * there are intervals. Pairs are wrapped in GameEventRewardsSK, or parsed from text through
 * GameEventTypePeriod first.
 */
using System.Collections.Generic;
using Obravel.Extentions;
using System.Linq;
using System;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Obravel.ByteParser.DataTypes.KeyTypes;
using Common.Types;
using Common.Helpers;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GameEventRewardsGSI : GridStorageItem<GameEventTypePeriod, GameEventRewardsGRSI, GameEventRewardsSK>
	{
	    public GameEventRewardsGSI() : base()
		{
		}
		#region BaseStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new string[]{
				}
				;
			}
		}
		#endregion
		#region GridStorageItem
		protected override int Count
		{
			// The keys are enumerated on each call. The result is the number of event types times
			// (number of intervals + 1).
			get { return InnerKeys.Count(); }
		}

		protected override System.Collections.Generic.IEnumerable<GameEventTypePeriod> InnerKeys
		{
			get
			{
				foreach (var eventType in EnumExt.Elements<GameEventType>())
				{
					// The bound is inclusive. With 3 intervals the periods are 0, 1, 2 and 3,
					// giving 4 rows per event type.
					for (byte i = 0; i <= GameEventHelper.Intervals.Length; i++)
						yield return new GameEventTypePeriod(eventType, i);
				}
			}
		}

		protected override GameEventRewardsSK GetStorageKey(GameEventTypePeriod key)
		{
		    return new GameEventRewardsSK(key.EventType, key.Period);
		}

		protected override GameEventRewardsSK GetStorageKey(String key)
		{
			var keyObj = new GameEventTypePeriod(key);
			return GetStorageKey(keyObj);
		}

		#endregion
    }
}
