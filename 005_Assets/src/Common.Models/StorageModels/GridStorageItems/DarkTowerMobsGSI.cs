/*
 * Grid of dark tower mob settings keyed by (floor, mob type) pairs. The keys are not fixed: they
 * are rebuilt from the dark tower grid that DarkTowerHelper returns, one for each mob listed on
 * each floor. As a result, this grid's keys and Count follow whatever rows that grid holds when
 * they are read.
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
    public class DarkTowerMobsGSI : GridStorageItem<FloorMobType, DarkTowerMobsGRSI, DarkTowerMobsSK>
	{
	    public DarkTowerMobsGSI() : base()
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
			// The whole dark tower is walked on every call. A floor that lists the same mob twice
			// yields that pair twice, and it is counted twice.
			get { return InnerKeys.Count(); }
		}

		protected override System.Collections.Generic.IEnumerable<FloorMobType> InnerKeys
		{
			get
			{
				var darkTowerEntity = DarkTowerHelper.DarkTower;
				// Each entry pairs a floor number (the key) with that floor's DarkTowerGRSI row.
				// The mobs come from the row's Mobs column.
				foreach (var floorKvp in (IEnumerable<KeyValuePair<byte, DarkTowerGRSI>>)darkTowerEntity.Values)
				{
					foreach (var mob in floorKvp.Value.Mobs)
					{
						yield return new FloorMobType(floorKvp.Key, mob);
					}
				}
			}
		}

		protected override DarkTowerMobsSK GetStorageKey(FloorMobType key)
		{
		    return new DarkTowerMobsSK(key.Floor, key.MobType);
		}

		protected override DarkTowerMobsSK GetStorageKey(String key)
		{
			// Text keys are turned back into a pair by FloorMobType's string constructor.
			var keyObj = new FloorMobType(key);
			return GetStorageKey(keyObj);
		}

		#endregion
    }
}
