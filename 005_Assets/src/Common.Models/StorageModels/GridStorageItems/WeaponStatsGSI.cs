/*
 * Item-stats grid specialised for weapon item keys and weapon storage keys.
 */
using Common.Types.Items;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class WeaponStatsGSI : ItemStatsGSI<WeaponItem, WeaponStatsStorageKey>
	{
	    public WeaponStatsGSI() : base()
		{
		}
    }
}
