using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Types;
using Epic.Data.Common.QuestModel;
using Obravel.Common;
using Obravel.Logger;
using UnityEngine;

/// <summary>
/// The state of the logged in account: user info, heroes, quests, local progress and settings,
/// and the kind of level being played.
/// </summary>
public static class AccountState
{
    static readonly UserInfo userInfo = new UserInfo();
    static readonly List<HeroView> heroes = new List<HeroView>();
    static List<BaseQuest> serverQuests = new List<BaseQuest>();
    static List<BaseQuest> localQuests = new List<BaseQuest>();
    static readonly LocalSettings localSettings = new LocalSettings();
    static bool dailyBonusTaken;

    public static UserInfo UserInfo { get { return userInfo; } }

    public static LocalData Progress { get { return LocalData.Instance; } }

    public static LocalSettings LocalSettings { get { return localSettings; } }

    #region Level flags

    public static bool isNetwork;
    public static bool isOnline;
    public static bool isTutorial;
    public static bool isHome;
    public static bool isCastle;
    public static bool isDungeon;
    public static bool isRaid;
    public static bool isSinglePlayer;
    public static bool isBossArena;
    public static bool isDragonArena;
    public static bool isNazgulArena;
    public static bool isDarkTower;
    public static bool isInfinityTower;
    public static bool isTimedMission;

    public static bool isHomeOrCastle { get { return isHome || isCastle; } }

    #endregion

    public static bool newLevelFinish;
    public static bool singlePlayerFinished;
    public static FightResult LastMissionFightResult = FightResult.None;
    public static bool IsCastleOff;
    public static bool PurchasesEnabled = true;
    public static bool EnabledSoloMode;
    public static bool NeedShowActivePromotions;
    public static bool NeedShowStartPackage;
    public static int CountKillBoss;
    public static int CountKillMob;
    public static byte RandomSeed;
    public static int DontShowToday;
    public static int NewsUpdateDate;
    public static long tavernBonusQuestId;

    /// <summary>Version sent to Photon on connect.</summary>
    public static string SendVersion = "1.0";

    public static DevicePlatformType CurrentPlatform
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return DevicePlatformType.Android;
                case RuntimePlatform.IPhonePlayer: return DevicePlatformType.Ios;
                default: return DevicePlatformType.Unity;
            }
        }
    }

    public static string GetDeviceID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    #region Heroes

    public static HeroData CurrentHero
    {
        get { return GetHeroView(UserInfo.HeroId) as HeroData; }
    }

    public static int CurrentHeroLevel
    {
        get { return CurrentHero != null ? CurrentHero.Level : HeroHelper.DefaultLevel; }
    }

    public static int MaxCharacterLevel
    {
        get
        {
            var my = GetMyHeroes();
            return my.Count == 0 ? HeroHelper.DefaultLevel : my.Max(h => h.Level);
        }
    }

    public static int MaxPartyLevel
    {
        get
        {
            var party = GetMyDefendParty();
            return party.Count == 0 ? HeroHelper.DefaultLevel : party.Max(h => h.Level);
        }
    }

    /// <summary>The lowest level among the account's default (not locked) heroes.</summary>
    public static int MinDefaultHeroesLevel
    {
        get
        {
            var levels = GetMyHeroes().Where(h => !HeroHelper.HeroIsLocked(h.Type)).Select(h => h.Level).ToList();
            return levels.Count == 0 ? HeroHelper.DefaultLevel : levels.Min();
        }
    }

    public static int GemsAmount
    {
        get
        {
            if (CurrentHero == null || CurrentHero.HeroInventory == null) return 0;
            return CurrentHero.HeroInventory.Items.Where(i => i.baseItem != null && i.baseItem.slot == SlotType.Gem).Sum(i => Math.Max(1, i.Count));
        }
    }

    static long MyAccountId
    {
        get { return CurrentHero != null ? CurrentHero.AccountId : UserInfo.Id; }
    }

    public static HeroView GetHeroView(long id)
    {
        return heroes.Find(h => h.Id == id);
    }

    public static HeroView GetHeroViewByType(HeroType type)
    {
        long accountId = MyAccountId;
        return heroes.Find(h => h.Type == type && h.AccountId == accountId);
    }

    public static long GetHeroIdByType(HeroType type)
    {
        var hero = GetHeroViewByType(type);
        return hero != null ? hero.Id : -1;
    }

    public static List<HeroView> GetMyHeroes()
    {
        long accountId = MyAccountId;
        return heroes.FindAll(h => h.AccountId == accountId);
    }

    /// <summary>The three own heroes that guard the arena: the leader's own party (the first and second place), then the others, the leader last (the middle place).</summary>
    public static List<HeroView> GetMyDefendParty()
    {
        var result = new List<HeroView>();
        var leader = CurrentHero;
        if (leader != null)
        {
            result.Add(leader);
            foreach (var mate in leader.Party)
            {
                if (mate != null && mate.AccountId == leader.AccountId && !result.Contains(mate)) result.Add(mate);
            }
        }
        foreach (var hero in GetMyHeroes())
        {
            if (result.Count >= 3) break;
            if (!result.Contains(hero)) result.Add(hero);
        }
        if (result.Count > 3) result = result.GetRange(0, 3);
        if (leader != null && result.Remove(leader)) result.Add(leader);
        return result;
    }

    public static bool HeroIsLocked(HeroType type)
    {
        return GetHeroViewByType(type) == null;
    }

    public static void UpdateHero(HeroView hero)
    {
        if (hero == null) return;
        int index = heroes.FindIndex(h => h.Id == hero.Id);
        if (index >= 0)
            heroes[index] = hero;
        else
            heroes.Add(hero);
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnUpdateHeroView);
    }

    public static void UpdateReceivedHeroes(List<Dictionary<byte, object>> heroesData, List<Dictionary<byte, object>> inventory)
    {
        if (heroesData != null)
        {
            foreach (var data in heroesData)
            {
                UpdateHero(new HeroData(HeroResponseData.Deserialize(data)));
            }
        }
        if (inventory != null && CurrentHero != null)
        {
            // the account's shared items go to the leader's bag
            foreach (var item in ItemResponseData.DeserializeToGameItems(inventory))
            {
                if (CurrentHero.HeroInventory.Items.Exists(i => i.uid == item.uid && item.uid != 0)) continue;
                CurrentHero.HeroInventory.AddItem(item);
            }
        }
        UpdateLocalQuests();
    }

    public static void SetLeader(long heroId)
    {
        UserInfo.HeroId = heroId;
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnUpdateHeroView);
        UpdateLocalQuests();   // the local quests open to the new leader
    }

    public static void ClearHeroes()
    {
        heroes.Clear();
    }

    public static void UpdateSkillForHero(byte skillId)
    {
        if (CurrentHero == null) return;
        CurrentHero.UpgradeSkill(skillId);
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnUpdateHeroView);
    }

    public static void UpdateExp(int delta, ExperienceType type = ExperienceType.None)
    {
        var hero = CurrentHero;
        if (hero == null) return;
        int oldLevel = hero.Level;
        hero.Exp = hero.Exp + delta;
        Log.i("[AccountState] UpdateExp {0} ({1}), exp {2}, level {3}", delta, type, hero.Exp, hero.Level);
        if (hero.Level != oldLevel)
        {
            UpdateLocalQuests(true);
        }
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnUpdateHeroView);
        // the hero's unit takes the experience and levels up with its effect (LevelUpEffectManager), the HUD's level with it;
        // a scene without a hero (the map) has no unit to take it
        if (Hero.Unit != null) DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnAddExp, "amount", delta, "waitForScreenClosed", false);
    }

    /// <summary>Drops the experience shown during a level but not confirmed by the server.</summary>
    public static void RollbackExp()
    {
        if (CurrentHero != null) CurrentHero.FakeExp = 0;
    }

    #endregion

    #region Items and funds

    public static void AddHealPotion(int count)
    {
        UserInfo.HealthPotions = UserInfo.HealthPotions + count;
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnChangeHealPotion);
    }

    /// <summary>Adds items given by the server: funds, experience, reputation and potions go to the account, the rest to the leader's bag.</summary>
    public static void AddGeneratedItems(IEnumerable<InvGameItem> items, ExperienceType experienceType = ExperienceType.Mission)
    {
        if (items == null) return;
        foreach (var item in items)
        {
            switch (item.baseItemID)
            {
                case -3000:
                    UserInfo.Funds = UserInfo.Funds + new Funds(item.Count, 0, 0);
                    break;
                case -4000:
                    UserInfo.Funds = UserInfo.Funds + new Funds(0, item.Count, 0);
                    break;
                case -7000:
                    UserInfo.Funds = UserInfo.Funds + new Funds(0, 0, item.Count);
                    break;
                case -5000:
                    UpdateExp(item.Count, experienceType);
                    break;
                case -6000:
                    UserInfo.ReputationAmount += item.Count;
                    break;
                case 22:
                    AddHealPotion(item.Count);
                    break;
                case 23:
                    UserInfo.ManaPotions = UserInfo.ManaPotions + item.Count;
                    break;
                default:
                    if (CurrentHero != null) CurrentHero.HeroInventory.AddItem(item);
                    break;
            }
        }
    }

    /// <summary>Applies a finished mission: the looted funds and the level progress (the items come through AddGeneratedItems).</summary>
    public static void OnMissionFinished(int level, Funds funds, List<InvGameItem> items)
    {
        if (funds != null)
        {
            UserInfo.Funds = UserInfo.Funds + funds;
        }
        if (LastMissionFightResult != FightResult.Lost && level > UserInfo.FinishedLevel)
        {
            UserInfo.FinishedLevel = (short)level;
        }
        Log.i("[AccountState] OnMissionFinished level {0}, funds {1}, items {2}", level, funds, items == null ? 0 : items.Count);
        UpdateLocalQuests();
    }

    #endregion

    #region Quests

    public static List<BaseQuest> ServerQuests
    {
        get { return serverQuests; }
        set
        {
            serverQuests = value ?? new List<BaseQuest>();
            dailyBonusTaken = false;
        }
    }

    public static IEnumerable<BaseQuest> Quests
    {
        get { return serverQuests.Concat(localQuests); }
    }

    public static DailyBonusQuestModel dailyBonusQuest
    {
        get { return FindQuestsOfType<DailyBonusQuestModel>(QuestType.DailyBonus).FirstOrDefault(); }
    }

    public static bool isDailyBonusAvailable
    {
        get { return !dailyBonusTaken && dailyBonusQuest != null && !dailyBonusQuest.IsCompleted && !dailyBonusQuest.IsNotAvailable; }
        set { dailyBonusTaken = !value; }
    }

    public static T FindQuestById<T>(long id) where T : BaseQuest
    {
        return Quests.FirstOrDefault(q => q.Id == id) as T;
    }

    public static List<BaseQuest> FindQuestByNPC(NpcType npc)
    {
        return Quests.Where(q => q.Npc == npc).ToList();
    }

    public static List<T> FindQuestsOfType<T>(QuestType type) where T : BaseQuest
    {
        return Quests.Where(q => q.Type == type).OfType<T>().ToList();
    }

    public static void OnQuestComplete(BaseQuest quest, List<InvGameItem> rewardItems)
    {
        if (quest == null) return;
        quest.MarkCompleted();
        if (!quest.IsLocal) serverQuests.Remove(quest);
        Log.i("[AccountState] OnQuestComplete {0}, reward items {1}", quest.Id, rewardItems == null ? 0 : rewardItems.Count);
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
    }

    /// <summary>Rebuilds the local quests from the templates open to the account.</summary>
    public static void UpdateLocalQuests(bool levelUp = false)
    {
        var quests = new List<BaseQuest>();
        if (CurrentHero != null)
        {
            foreach (var template in LocalQuestsBase.Available)
            {
                var quest = LocalQuest.CreateFromTemplate(template);
                if (quest != null) quests.Add(quest);
            }
        }
        localQuests = quests;
        if (levelUp)
        {
            Log.i("[AccountState] Local quests updated on level up: {0}", localQuests.Count);
        }
        DelegateNotificationCenter.DefaultCenter.PostNotification(null, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
    }

    #endregion

    public static void OnLogout()
    {
        heroes.Clear();
        serverQuests = new List<BaseQuest>();
        localQuests = new List<BaseQuest>();
        var fresh = new UserInfo();
        UserInfo.Id = fresh.Id;
        UserInfo.PartyName = fresh.PartyName;
        UserInfo.Funds = fresh.Funds;
        UserInfo.ReputationAmount = 0;
        UserInfo.HealthPotions = 0;
        UserInfo.ManaPotions = 0;
        UserInfo.HeroId = 0;
        UserInfo.LocalQuestStatus = 0;
        UserInfo.FinishedLevel = 0;
        LocalSettings.IsUserChanged = true;
        LocalData.Instance.RecievedFirstSyncFromServer = false;
    }

    /// <summary>Forgets all local progress and settings (cheat reset).</summary>
    public static void ResetProgress()
    {
        LocalData.Instance.Clear();
        LocalSettings.Reset(true);
        PlayerPrefs.Save();
    }
}

/// <summary>Settings of this device, kept in PlayerPrefs.</summary>
public class LocalSettings
{
    const string Prefix = "LocalSettings.";

    static int GetInt(string key, int def = 0) { return PlayerPrefs.GetInt(Prefix + key, def); }
    static void SetInt(string key, int value) { PlayerPrefs.SetInt(Prefix + key, value); }
    static string GetString(string key) { return PlayerPrefs.GetString(Prefix + key, string.Empty); }
    static void SetString(string key, string value) { PlayerPrefs.SetString(Prefix + key, value ?? string.Empty); }
    static long GetLong(string key) { long v; return long.TryParse(GetString(key), out v) ? v : 0; }
    static void SetLong(string key, long value) { SetString(key, value.ToString()); }

    public long DeviceUserId { get { return GetLong("DeviceUserId"); } set { SetLong("DeviceUserId", value); } }
    public string DeviceUserName { get { return GetString("DeviceUserName"); } set { SetString("DeviceUserName", value); } }
    public HeroType DeviceUserLastHeroType { get { return (HeroType)GetInt("DeviceUserLastHeroType", (int)HeroHelper.DefaultActive); } set { SetInt("DeviceUserLastHeroType", (int)value); } }
    public int DeviceUserLastHeroTypeExp { get { return GetInt("DeviceUserLastHeroTypeExp"); } set { SetInt("DeviceUserLastHeroTypeExp", value); } }
    public long LastUserId { get { return GetLong("LastUserId"); } set { SetLong("LastUserId", value); } }
    public bool LoggedInOnce { get { return GetInt("LoggedInOnce") != 0; } set { SetInt("LoggedInOnce", value ? 1 : 0); } }
    public bool NameChosen { get { return GetInt("NameChosen") != 0; } set { SetInt("NameChosen", value ? 1 : 0); } }
    public bool HeroTypeChosen { get { return GetInt("HeroTypeChosen") != 0; } set { SetInt("HeroTypeChosen", value ? 1 : 0); } }
    public bool IsUserChanged { get { return GetInt("IsUserChanged", 1) != 0; } set { SetInt("IsUserChanged", value ? 1 : 0); } }
    public bool IsPurchase { get { return GetInt("IsPurchase") != 0; } set { SetInt("IsPurchase", value ? 1 : 0); } }
    public string ActivePromotions { get { return GetString("ActivePromotions"); } set { SetString("ActivePromotions", value); } }
    public int DiamondTime { get { return GetInt("DiamondTime"); } set { SetInt("DiamondTime", value); } }
    public int BonusCrystalSpawnIndex { get { return GetInt("BonusCrystalSpawnIndex", -1); } set { SetInt("BonusCrystalSpawnIndex", value); } }
    public string BonusCrystalSpawnName { get { return GetString("BonusCrystalSpawnName"); } set { SetString("BonusCrystalSpawnName", value); } }

    /// <summary>The result of a level that was left before the server confirmed it.</summary>
    public string FinishResult
    {
        get { var v = GetString("FinishResult"); return string.IsNullOrEmpty(v) ? null : v; }
        set { SetString("FinishResult", value); }
    }

    public int NewMessages(GameMessageType type) { return GetInt("NewMessages." + type); }

    public void IncNewMessages(GameMessageType type)
    {
        SetInt("NewMessages." + type, NewMessages(type) + 1);
    }

    /// <summary>Starts the settings over for the account now logged in; all of them when full.</summary>
    public void Reset(bool full)
    {
        NameChosen = false;
        HeroTypeChosen = false;
        IsUserChanged = true;
        IsPurchase = false;
        ActivePromotions = string.Empty;
        FinishResult = null;
        BonusCrystalSpawnIndex = -1;
        BonusCrystalSpawnName = string.Empty;
        LastUserId = AccountState.UserInfo.Id;
        if (full)
        {
            DeviceUserId = 0;
            DeviceUserName = string.Empty;
            DeviceUserLastHeroType = HeroHelper.DefaultActive;
            DeviceUserLastHeroTypeExp = 0;
            LoggedInOnce = false;
            LastUserId = 0;
        }
        PlayerPrefs.Save();
    }
}
