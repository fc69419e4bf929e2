/*
 * Item-stats grid specialised for armor item keys and armor storage keys.
 */
using Common.Types.Items;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ArmorStatsGSI : ItemStatsGSI<ArmorItem, ArmorStatsStorageKey>
	{
	    public ArmorStatsGSI() : base()
		{
		}
    }
}
