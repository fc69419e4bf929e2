using Common.Models.StorageModels;
using Common.Types;

// Defaults that the game data (storage) gives: the raid lobby offers the raid mobs mask of RaidBossConst.
public static class StorageDefault
{
	public static long DefaultRaidMobs
	{
		get { return Obravel.Storage.Storage.Get<RaidBossConstStorageItem>(new SimpleStorageKey(StorageKeyType.RaidBossConst)).RaidMobsMask; }
	}
}
