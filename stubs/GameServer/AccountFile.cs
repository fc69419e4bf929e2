// Stand-in for the game server's database: the account (party name, funds, potions, level progress, heroes with their
// experience and skills, the leader, the client data, the items, the quests with their times, the local quests, the
// time the player was last seen, the hired heroes and the places they took) is kept in server-account.json in the game's data folder
// (Application.persistentDataPath: .gamedata/ or $GAME_DATA_DIR). The first operation after a start (or Reset) loads
// it when it is there; each operation saves it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Common.Types;
using Newtonsoft.Json;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        public class SavedAccount
        {
            public string PartyName;
            public int Gold, Crystal, Teeth, Reputation, HealthPotions, ManaPotions, LevelProgress;
            public long Promotions, DailyPromotions;
            public bool IsPurchase;
            public List<ServerHero> Heroes;
            public long LeaderId;
            public byte[] ClientData;
            public int ClientDataHash;
            public List<ServerItem> Items;
            public long LastItemId;
            // each quest row's values as [type, value]
            public List<Dictionary<byte, string[]>> Quests = new List<Dictionary<byte, string[]>>();
            public long NextQuestId, NextItemUid, LocalQuestMask;
            public int LastSeen;
            public List<long> HiredHeroes;
            public Dictionary<long, long> HiredInPlaceOf = new Dictionary<long, long>();
        }

        static bool accountLoaded;
        static readonly bool accountFileHandlers = RegisterAccountFile();

        static bool RegisterAccountFile()
        {
            Resetting += () => accountLoaded = false;
            return true;
        }

        public static string AccountFile
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "server-account.json"); }
        }

        static void LoadAccount()
        {
            if (accountLoaded) return;
            accountLoaded = true;
            if (!File.Exists(AccountFile)) return;
            SavedAccount a = JsonConvert.DeserializeObject<SavedAccount>(File.ReadAllText(AccountFile));
            AccountPartyName = a.PartyName;
            AccountFunds = new Funds(a.Gold, a.Crystal, a.Teeth);
            AccountReputation = a.Reputation;
            AccountHealthPotions = a.HealthPotions;
            AccountManaPotions = a.ManaPotions;
            AccountLevelProgress = a.LevelProgress;
            AccountPromotions = a.Promotions;
            AccountDailyPromotions = a.DailyPromotions;
            AccountIsPurchase = a.IsPurchase;
            AccountHeroes.Clear();
            AccountHeroes.AddRange(a.Heroes);
            AccountLeaderId = a.LeaderId;
            AccountClientData = a.ClientData;
            AccountClientDataHash = a.ClientDataHash;
            Items.Clear();
            Items.AddRange(a.Items);
            lastItemId = a.LastItemId;
            startItems = true;
            QuestRows.Clear();
            foreach (Dictionary<byte, string[]> saved in a.Quests)
            {
                var row = new Dictionary<byte, object>();
                foreach (KeyValuePair<byte, string[]> cell in saved)
                    row[cell.Key] = cell.Value[0] == "Byte[]" ? Convert.FromBase64String(cell.Value[1])
                        : Convert.ChangeType(cell.Value[1], Type.GetType("System." + cell.Value[0]), CultureInfo.InvariantCulture);
                QuestRows.Add(row);
            }
            nextQuestId = a.NextQuestId;
            nextItemUid = a.NextItemUid;
            LocalQuestMask = a.LocalQuestMask;
            LastSeen = a.LastSeen;
            HiredHeroes.Clear();
            HiredHeroes.AddRange(a.HiredHeroes);
            HiredInPlaceOf.Clear();
            foreach (KeyValuePair<long, long> hire in a.HiredInPlaceOf) HiredInPlaceOf[hire.Key] = hire.Value;
        }

        static void SaveAccount()
        {
            EnsureStartItems();
            var a = new SavedAccount
            {
                PartyName = AccountPartyName, Gold = AccountFunds.Gold, Crystal = AccountFunds.Crystal, Teeth = AccountFunds.Teeth,
                Reputation = AccountReputation, HealthPotions = AccountHealthPotions, ManaPotions = AccountManaPotions,
                LevelProgress = AccountLevelProgress, Promotions = AccountPromotions, DailyPromotions = AccountDailyPromotions,
                IsPurchase = AccountIsPurchase, Heroes = AccountHeroes, LeaderId = AccountLeaderId, ClientData = AccountClientData,
                ClientDataHash = AccountClientDataHash, Items = Items, LastItemId = lastItemId, NextQuestId = nextQuestId,
                NextItemUid = nextItemUid, LocalQuestMask = LocalQuestMask, LastSeen = LastSeen, HiredHeroes = HiredHeroes, HiredInPlaceOf = HiredInPlaceOf,
            };
            foreach (Dictionary<byte, object> row in QuestRows)
            {
                var saved = new Dictionary<byte, string[]>();
                foreach (KeyValuePair<byte, object> cell in row)
                    saved[cell.Key] = cell.Value is byte[] ? new[] { "Byte[]", Convert.ToBase64String((byte[])cell.Value) }
                        : new[] { cell.Value.GetType().Name, Convert.ToString(cell.Value, CultureInfo.InvariantCulture) };
                a.Quests.Add(saved);
            }
            File.WriteAllText(AccountFile, JsonConvert.SerializeObject(a, Formatting.Indented));
        }
    }
}
