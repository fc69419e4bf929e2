/*
 * Static lookups that translate between related enums: a rating category to its game event type,
 * and an equipped slot to its slot category. Inputs with no counterpart return null rather than a
 * default value.
 */
namespace Common.Types
{
    public class EnumTypes
    {
        public static GameEventType? GeGameEventType(RatingType ratingType)
        {
            // Only the six killer, tower and raid ratings listed have an event type; any other
            // rating yields null.
            switch (ratingType)
            {
                case RatingType.MobKillers:
                    return GameEventType.Mob;
                case RatingType.DragonKillers:
                    return GameEventType.Dragon;
                case RatingType.NazgulKillers:
                    return GameEventType.Nazgul;
                case RatingType.Tower:
                    return GameEventType.Tower;
                case RatingType.RaidBossKillers:
                    return GameEventType.RaidBoss;
                case RatingType.DarkTowerRaid:
                    return GameEventType.DarkTower;
            }
            return null;
        }

        public static SlotType? GetSlotType(EquippedSlotType equippedSlotType)
        {
            // The four numbered scroll slots collapse to Scroll and the four ring slots to Ring.
            // None maps to SlotType.None, not to null, so null means a slot value missing from
            // this switch.
            switch (equippedSlotType)
            {
                case EquippedSlotType.None:
                    return SlotType.None;
                case EquippedSlotType.Armor:
                    return SlotType.Armor;
                case EquippedSlotType.Weapon:
                    return SlotType.Weapon;
                case EquippedSlotType.Scroll1:
                case EquippedSlotType.Scroll2:
                case EquippedSlotType.Scroll3:
                case EquippedSlotType.Scroll4:
                    return SlotType.Scroll;
                case EquippedSlotType.Ring1:
                case EquippedSlotType.Ring2:
                case EquippedSlotType.Ring3:
                case EquippedSlotType.Ring4:
                    return SlotType.Ring;
                case EquippedSlotType.Wings:
                    return SlotType.Wings;
            }
            return null;
        }
    }
}
