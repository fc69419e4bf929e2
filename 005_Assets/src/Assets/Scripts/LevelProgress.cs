using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Newtonsoft.Json;
using Obravel.Logger;

/// <summary>
/// What the player gained and spent in the running mission (reached through BaseGameManager.LevelProgress):
/// the loot, the killed mobs, the revives and the flags of the mission's end. Its numbers are what
/// FinishLevel reports to the server.
/// </summary>
public class LevelProgress
{
    /// <summary>Killed mobs by kind and level: the form the experience rules read.</summary>
    public class KilledMobsList : Dictionary<MobTypeLevel, UInt16>
    {
        public int GetFullExp(byte heroLevel, bool isFirstTime, LevelProgressType levelProgress, bool isUseWisdomScroll, bool isSoloMode)
        {
            return FinishLevelHelper.GetFullExp(this, heroLevel, isFirstTime, levelProgress, isUseWisdomScroll, isSoloMode);
        }
    }

    /// <summary>The FinishLevel parameters kept on the device until the server has taken them.</summary>
    public class SerializedFinishLevel
    {
        public short LevelId;
        public short Gold;
        public short Crystal;
        public byte Bags;
        public byte ReviveCount;
        public bool IsCompleted;
        public long[] UsedItemIds;
        public Dictionary<short, ushort> MobsKill;
        public long[] KilledHeroIds;
        public byte BronzeBags;
        public bool IsSolo;
        public byte FinishLevelCode;
        public float LevelTime;
    }

    public ObscuredBool IsWin = false;
    public bool IsGameOverMode = false;
    public bool IsMisionEnded = false;
    public ObscuredInt TimePlay = 0;
    public ObscuredShort LevelNumber = 0;
    public bool SoloMid = false;

    public ObscuredShort LootedGold = 0;
    public ObscuredShort LootedCrystal = 0;
    public ObscuredInt LootedTeeth = 0;
    public ObscuredInt LootedExp = 0;
    public ObscuredInt AdditionExp = 0;
    public ObscuredInt LootedReputation = 0;
    public ObscuredInt LootedScore = 0;

    public ObscuredByte LootedBags = 0;
    public ObscuredByte LootedSilverBags = 0;
    public ObscuredByte LootedGoldBags = 0;
    public ObscuredByte LootedBronzeBags = 0;
    public int GeneratedBags = 0;
    public int GeneratedSilverBags = 0;

    /// <summary>Killed mobs: MobTypeLevel.Combine(type, level) -> count.</summary>
    public Dictionary<short, ushort> killedMobs = new Dictionary<short, ushort>();
    public List<long> KilledHeroIds = new List<long>();
    public List<long> UsedItems = new List<long>();

    public ObscuredByte ReviveCount = 0;
    /// <summary>Crystals paid for revives in this mission (the server takes them when the mission is finished).</summary>
    public ObscuredInt PaidForRevive = 0;
    /// <summary>Free revives (a rewarded video) left in this mission.</summary>
    public int HaveFreeRevive = 1;
    private int paidRevives = 0;

    public bool HaveExperienceBuff = false;
    public bool IsExpAddedTemporary = false;

    public KilledMobsList KilledMobs
    {
        get
        {
            KilledMobsList mobs = new KilledMobsList();
            foreach (KeyValuePair<short, ushort> pair in killedMobs)
            {
                mobs[new MobTypeLevel(pair.Key)] = pair.Value;
            }
            return mobs;
        }
    }

    public Dictionary<short, object> KilledMobsHashtable
    {
        get
        {
            Dictionary<short, object> mobs = new Dictionary<short, object>();
            foreach (KeyValuePair<short, ushort> pair in killedMobs)
            {
                mobs[pair.Key] = pair.Value;
            }
            return mobs;
        }
    }

    /// <summary>The price of the next paid revive.</summary>
    public Funds RevivePrice
    {
        get { return ReviveHelper.GetFunds(paidRevives); }
    }

    /// <summary>Sets the reward of a mission whose reward is fixed (raids).</summary>
    public void SetLoot(Funds funds, int exp, int reputation)
    {
        if (funds != null)
        {
            LootedGold = (short)funds.Gold;
            LootedCrystal = (short)funds.Crystal;
            LootedTeeth = funds.Teeth;
        }
        LootedExp = exp;
        LootedReputation = reputation;
    }

    public void UseRevive(bool freeRevive)
    {
        if (freeRevive && HaveFreeRevive > 0)
        {
            HaveFreeRevive--;
        }
        else
        {
            PaidForRevive = PaidForRevive + RevivePrice.Crystal;
            paidRevives++;
        }
        ReviveCount++;
    }

    /// <summary>The player's crystals less what the revives of this mission cost.</summary>
    public int GetLocalCrystal()
    {
        int crystal = AccountState.UserInfo != null && AccountState.UserInfo.Funds != null ? AccountState.UserInfo.Funds.Crystal : 0;
        return crystal - PaidForRevive;
    }

    public string GetReviveCostCrystalInfo()
    {
        return RevivePrice.Crystal.ToString();
    }

    public void WriteInfo(string title)
    {
        Log.i("LevelProgress {0}: win {1}, time {2}, gold {3}, crystal {4}, bags {5}/{6}/{7}/{8}, exp {9}, revives {10}, mobs {11}",
              title, (bool)IsWin, (int)TimePlay, (short)LootedGold, (short)LootedCrystal, (byte)LootedBags, (byte)LootedSilverBags,
              (byte)LootedGoldBags, (byte)LootedBronzeBags, (int)LootedExp, (byte)ReviveCount, killedMobs.Count);
    }

    /// <summary>Keeps this mission's FinishLevel parameters on the device until the server answers.</summary>
    public void SerializeFinishedParams()
    {
        SerializedFinishLevel data = new SerializedFinishLevel
        {
            LevelId = LevelNumber,
            Gold = LootedGold,
            Crystal = LootedCrystal,
            Bags = LootedBags,
            ReviveCount = ReviveCount,
            IsCompleted = IsWin,
            UsedItemIds = UsedItems.ToArray(),
            MobsKill = new Dictionary<short, ushort>(killedMobs),
            KilledHeroIds = KilledHeroIds.ToArray(),
            BronzeBags = LootedBronzeBags,
            IsSolo = SoloMid,
            FinishLevelCode = AccountState.RandomSeed,
            LevelTime = TimePlay
        };
        AccountState.LocalSettings.FinishResult = JsonConvert.SerializeObject(data);
    }

    /// <summary>Sends the FinishLevel kept on the device by a mission whose answer never came.</summary>
    public void MakeSerializedRequest()
    {
        string json = AccountState.LocalSettings.FinishResult;
        SerializedFinishLevel data = null;
        try
        {
            data = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<SerializedFinishLevel>(json);
        }
        catch (Exception e)
        {
            Log.e("Kept finish level is broken: {0}", e.Message);
        }
        if (data == null)
        {
            BaseGameManager.RemoveFinishedParams();
            return;
        }

        Dictionary<short, object> mobs = new Dictionary<short, object>();
        if (data.MobsKill != null)
        {
            foreach (KeyValuePair<short, ushort> pair in data.MobsKill)
            {
                mobs[pair.Key] = pair.Value;
            }
        }
        CustomNetwork.Operations.FinishLevelOp.SendRequest(
            response =>
            {
                BaseGameManager.RemoveFinishedParams();
                List<InvGameItem> items = ItemResponseData.DeserializeToGameItems(response.Items);
                AccountState.OnMissionFinished(data.LevelId, new Funds(data.Gold, data.Crystal, 0), items);
            },
            new FinishLevelRequest(data.LevelId, data.Gold, data.Crystal, data.Bags, data.ReviveCount, data.IsCompleted,
                                   data.UsedItemIds ?? new long[0], mobs, data.KilledHeroIds ?? new long[0], data.BronzeBags,
                                   data.IsSolo, data.FinishLevelCode, data.LevelTime),
            code => Log.w("Kept finish level was not taken: {0}", code));
    }
}
