/*
 * Item-stats grid specialised for ring item keys and ring storage keys.
 */
using Common.Types.Items;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class RingStatsGSI : ItemStatsGSI<RingItem, RingStatsStorageKey>
	{
	    public RingStatsGSI() : base()
		{
		}
    }
}
