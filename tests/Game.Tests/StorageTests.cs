using System.Collections.Generic;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Obravel.Storage;
using UnityEngine;
using Xunit;

public class StorageTests : HostTest
{
    [Fact]
    public void GameDataTheServerSentIsReadBackByKeyAndKeptForTheNextStart()
    {
        StorageClient.Initialize();
        var row = new LocationsGRSI();
        row.Init(new[] { "1", "2", "3", "500", "4", "Bat, Ogre", "1.5", "10 11" });
        var key = new SimpleStorageKey(StorageKeyType.Locations);
        Storage.Set(new Dictionary<long, byte[]> { { key.Key, row.GetBytes() } });
        StorageClient.Version = 7;
        PlayerPrefs.Save();

        // the next start reads what this one saved
        Host.Reset();
        StorageClient.Initialize();
        var item = Storage.Get<LocationsGRSI>(new StorageKey(key.Key));
        Assert.Equal(7, Storage.Version);
        Assert.Equal(500, item.GoldFoundLimit);
        Assert.Equal(new[] { MobType.Bat, MobType.Ogre }, item.Mobs);
        Assert.Equal(new short[] { 10, 11 }, item.Scrolls);
        Assert.Same(item, Storage.Get<LocationsGRSI>(key));

        // grid keys put the row key after the grid's key byte
        Assert.Equal(new StorageKey(new StorageKey((byte)StorageKeyType.MobStats), (byte)(MobType.Ogre + 1)).Key, new MobStatsStorageKey(MobType.Ogre).Key);

        Storage.Remove(new[] { key.Key });
        Assert.Equal(0, Storage.Get<LocationsGRSI>(key).GoldFoundLimit);
    }
}
