/*
 * Names item slot kinds as int values 0 to 10, with None as zero.
 */
namespace Common.Types
{        
    public enum SlotType
    {
	    None    	= 0,
        Weapon      = 1,
        Armor       = 2,
        Ring        = 3,
        Scroll      = 4,
		Wings       = 5,
		Gem			= 6,
		GemChest	= 7,
		GearChest	= 8,
		GeneralChest= 9,
		HealthPotion= 10,
    }
}
