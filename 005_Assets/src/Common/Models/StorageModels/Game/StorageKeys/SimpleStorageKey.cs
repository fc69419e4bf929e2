/*
 * Builds storage keys from a StorageKeyType tag. The simple key hands the tag to StorageKey as a
 * short, while each grid key hands GridStorageKey the tag byte followed by bytes taken from a hero
 * level, enum value or item value. Each parameterless grid constructor passes the tag alone. Three
 * of the keys override ToViewString to rebuild a readable value from Key with its low 8 bits
 * dropped.
 */
using Common.Types;
using Common.Types.Items;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class SimpleStorageKey : StorageKey
    {
        public SimpleStorageKey(StorageKeyType storageKey)
            : base((short)storageKey) { }
    }

    public class HeroProgressStorageKey : GridStorageKey
    {
        public HeroProgressStorageKey() : base((byte)StorageKeyType.HeroProgress) { }
        public HeroProgressStorageKey(byte level) : base((byte)StorageKeyType.HeroProgress, level) { }

        /// <summary>
        /// Drops the low 8 bits of Key and prints what remains as a number.
        /// </summary>
        public override string ToViewString() { return (Key >> 8).ToString(); }
    }

    public class ResourcesShopStorageKey : GridStorageKey<ResourcesShopItemType>
    {
        public ResourcesShopStorageKey() : base((byte)StorageKeyType.ResourcesShop) { }
        public ResourcesShopStorageKey(ResourcesShopItemType resourcesShopItemType) : base((byte)StorageKeyType.ResourcesShop, (byte)resourcesShopItemType) { }
    }

    public class ChestStorageKey : GridStorageKey<ChestItemType>
    {
        public ChestStorageKey() : base((byte)StorageKeyType.Chests) { }
        public ChestStorageKey(ChestItemType chestItemType) : base((byte)StorageKeyType.Chests, (byte)chestItemType) { }
    }

    public class MobStatsStorageKey : GridStorageKey<MobType>
    {
        public MobStatsStorageKey() : base((byte)StorageKeyType.MobStats) { }
        /// <summary>
        /// The stored byte is the mob type plus one, so a MobType of 0 is written as byte 1.
        /// </summary>
        public MobStatsStorageKey(MobType mobType) : base((byte)StorageKeyType.MobStats, (byte)(mobType + 1)) { }

        public override string ToViewString()
        {
            // Reverses the plus-one offset from the constructor: a stored byte of 1 becomes 0,
            // which is then printed as, for example, "[0] " followed by the name of MobType 0.
            var value = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", value, (MobType)value);
        }
    }

    public class RaidMobStatsStorageKey : GridStorageKey<RaidMobType>
    {
        public RaidMobStatsStorageKey() : base((byte)StorageKeyType.RaidMobStats) { }
        /// <summary>
        /// Splits the raid mob value into five bytes, lowest first, so only bits 0 to 39 are kept;
        /// for example, 0x0102 gives 0x02, 0x01, 0, 0, 0.
        /// </summary>
        public RaidMobStatsStorageKey(RaidMobType raidMobType) : base((byte)StorageKeyType.RaidMobStats, (byte)(long)raidMobType, (byte)((long)raidMobType >> 8), (byte)((long)raidMobType >> 16), (byte)((long)raidMobType >> 24), (byte)((long)raidMobType >> 32)) { }
    }

    public class HeroStatsStorageKey : GridStorageKey<HeroType>
    {
        public HeroStatsStorageKey() : base((byte)StorageKeyType.HeroStats) { }
        /// <summary>
        /// Uses the same plus-one offset as the mob key, and ToViewString subtracts it again.
        /// </summary>
        public HeroStatsStorageKey(HeroType heroType) : base((byte)StorageKeyType.HeroStats, (byte)(heroType + 1)) { }

        public override string ToViewString()
        {
            var value = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", value, (HeroType)value);
        }
    }

    public abstract class ItemStatsStorageKey<T> : GridStorageKey<T> where T : struct
    {
        protected ItemStatsStorageKey() { }
        protected ItemStatsStorageKey(params byte[] bytes) : base(bytes) { }
        /// <summary>
        /// Writes the short as its low byte and then its high byte; for example, 300 gives 44 and
        /// 1.
        /// </summary>
        public ItemStatsStorageKey(StorageKeyType type, short s) : base((byte)type, (byte)s, (byte)(s >> 8)) { }
    }

    public class WeaponStatsStorageKey : ItemStatsStorageKey<WeaponItem>
    {
        public WeaponStatsStorageKey() : base((byte)StorageKeyType.WeaponStats) { }
        public WeaponStatsStorageKey(WeaponItem weaponItem) : base(StorageKeyType.WeaponStats, (short)weaponItem) { }
    }

    public class ArmorStatsStorageKey : ItemStatsStorageKey<ArmorItem>
    {
        public ArmorStatsStorageKey() : base((byte)StorageKeyType.ArmorStats) { }
        public ArmorStatsStorageKey(ArmorItem armorItem) : base(StorageKeyType.ArmorStats, (short)armorItem) { }
    }

    public class RingStatsStorageKey : ItemStatsStorageKey<RingItem>
    {
        public RingStatsStorageKey() : base((byte)StorageKeyType.RingStats) { }
        public RingStatsStorageKey(RingItem ringItem) : base(StorageKeyType.RingStats, (short)ringItem) { }
    }
}
