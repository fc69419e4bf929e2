// Stand-in for the game server's social topic: the other players of the server (a few, with one hero each and
// their rating values; those online played today), and the operations HeroProfile 174, RatingList 177 (a page of
// the players by the rating's value: today's rating holds those who played today), GameEventList 165 (news and game
// events; a running event counts the account's kills or tower score), GameEventInfoList 164 (an event's standings), GameEventReward 162, Achievements 150,
// ChangeRelation 178 (the friends list of QuestHandlers' RelationRows) and SendMessage 180 (a personal message;
// the other players are not online, so nothing answers back).
// Rows are in the forms the client reads: RatingResponseData, GameEventResponseData (with its GameEventInfoData),
// GameEventInfoResponseData, HeroResponseData (HeroRow) and HeroDTO (HeroDtoRow).
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Operations;
using Common.Types;
using Obravel.Common;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        public class OtherPlayer
        {
            public long UserId;
            public string PartyName;
            public HeroType Hero;
            public int Exp;
            public long Skills;
            public int Reputation;
            public int MobsKill;
            public int BossesKill;
            public int ArenaPoints;
            public bool Online;

            public long HeroId { get { return UserId * 10 + (byte)Hero; } }

            public int Rating(RatingType type)
            {
                switch (type)
                {
                    case RatingType.Reputations: return Reputation;
                    case RatingType.MobKillers: return MobsKill;
                    case RatingType.BossKillers: return BossesKill;
                    case RatingType.SingleArena: return ArenaPoints;
                    default: return 0;
                }
            }
        }

        public static readonly List<OtherPlayer> OtherPlayers = new List<OtherPlayer>
        {
            new OtherPlayer { UserId = 2001, PartyName = "Ironhold", Hero = HeroType.SwordsMan, Exp = 12000, Skills = 10203, Reputation = 540, MobsKill = 1200, BossesKill = 14, ArenaPoints = 310, Online = true },
            new OtherPlayer { UserId = 2002, PartyName = "Greenleaf", Hero = HeroType.Archer, Exp = 8000, Skills = 10101, Reputation = 320, MobsKill = 800, BossesKill = 6, ArenaPoints = 220 },
            new OtherPlayer { UserId = 2003, PartyName = "Stonefist", Hero = HeroType.AxeMan, Exp = 20000, Skills = 20202, Reputation = 900, MobsKill = 2500, BossesKill = 30, ArenaPoints = 450 },
            new OtherPlayer { UserId = 2004, PartyName = "Starfall", Hero = HeroType.Mage, Exp = 5000, Skills = 101, Reputation = 150, MobsKill = 400, BossesKill = 2, ArenaPoints = 120 },
            // newcomers below them, two of them playing today
            new OtherPlayer { UserId = 2005, PartyName = "Ashvale", Hero = HeroType.AxeMan, Exp = 700, Skills = 10101, Reputation = 90, MobsKill = 150, BossesKill = 1, ArenaPoints = 60, Online = true },
            new OtherPlayer { UserId = 2006, PartyName = "Brightwater", Hero = HeroType.Archer, Exp = 600, Skills = 10101, Reputation = 80, MobsKill = 140, BossesKill = 1, ArenaPoints = 55 },
            new OtherPlayer { UserId = 2007, PartyName = "Coldforge", Hero = HeroType.SwordsMan, Exp = 500, Skills = 10101, Reputation = 70, MobsKill = 130, BossesKill = 0, ArenaPoints = 50 },
            new OtherPlayer { UserId = 2008, PartyName = "Duskwood", Hero = HeroType.AxeMan, Exp = 400, Skills = 10101, Reputation = 60, MobsKill = 120, BossesKill = 0, ArenaPoints = 45 },
            new OtherPlayer { UserId = 2009, PartyName = "Emberfall", Hero = HeroType.Archer, Exp = 300, Skills = 10101, Reputation = 50, MobsKill = 110, BossesKill = 0, ArenaPoints = 40 },
            new OtherPlayer { UserId = 2010, PartyName = "Frostpeak", Hero = HeroType.SwordsMan, Exp = 200, Skills = 10101, Reputation = 40, MobsKill = 100, BossesKill = 0, ArenaPoints = 35 },
            new OtherPlayer { UserId = 2011, PartyName = "Glenmoor", Hero = HeroType.AxeMan, Exp = 100, Skills = 10101, Reputation = 30, MobsKill = 90, BossesKill = 0, ArenaPoints = 30 },
            new OtherPlayer { UserId = 2012, PartyName = "Hollowmere", Hero = HeroType.Archer, Exp = 50, Skills = 10101, Reputation = 20, MobsKill = 80, BossesKill = 0, ArenaPoints = 25, Online = true }
        };

        // News lines (NewsMessage: id, subject, text, time) and the game events the server runs.
        public static readonly List<string> NewsRows = new List<string>();
        public class ServerGameEvent
        {
            public long Id;
            public GameEventType Type;
            public int Created;
            public int Finished;
            public readonly Dictionary<long, int> Values = new Dictionary<long, int>();
            public readonly HashSet<long> Rewarded = new HashSet<long>();
        }
        public static readonly List<ServerGameEvent> GameEvents = new List<ServerGameEvent>();
        // Achievements (AchievementType) the account has earned.
        public static readonly HashSet<byte> EarnedAchievements = new HashSet<byte>();
        // Personal messages the account sent: receiver and text.
        public static readonly List<KeyValuePair<long, string>> SentMessages = new List<KeyValuePair<long, string>>();
        // after the data above: field initializers run in the order they are written
        static readonly bool socialHandlers = RegisterSocialHandlers();


        public static OtherPlayer FindPlayer(long userId)
        {
            OtherPlayer player = OtherPlayers.Find(o => o.UserId == userId);
            if (player == null)
                throw new OperationError((short)CustomErrorCode.OperationInvalid, "no user " + userId);
            return player;
        }

        // A hero as HeroResponseData reads it (inventory as an object array of item rows).
        public static Dictionary<byte, object> HeroRow(OtherPlayer p)
        {
            return new Dictionary<byte, object>
            {
                { (byte)ParameterCode.Id, p.HeroId },
                { (byte)ParameterCode.AccountId, p.UserId },
                { (byte)ParameterCode.AccountName, p.PartyName },
                { (byte)ParameterCode.Type, (byte)p.Hero },
                { (byte)ParameterCode.Exp, p.Exp },
                { (byte)ParameterCode.Party, new long[0] },
                { (byte)ParameterCode.Skills, p.Skills },
                { (byte)ParameterCode.HeroItemsList, new object[0] }
            };
        }

        // A hero as HeroDTO reads it.
        public static Dictionary<byte, object> HeroDtoRow(OtherPlayer p)
        {
            return new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.HeroId, p.HeroId },
                { (byte)CustomParameterCode.UserId, p.UserId },
                { (byte)CustomParameterCode.PartyName, p.PartyName },
                { (byte)CustomParameterCode.HeroType, (byte)p.Hero },
                { (byte)CustomParameterCode.Experience, p.Exp },
                { (byte)CustomParameterCode.PartyIds, new long[0] },
                { (byte)CustomParameterCode.Skills, p.Skills },
                { (byte)CustomParameterCode.Inventory, new List<Dictionary<byte, object>>() }
            };
        }

        static void SeedSocial()
        {
            int now = CustomDate.Now;
            NewsRows.Add(string.Join("__@/_\\@__", new[] { "1", "Welcome, heroes", "The castle gates are open for the season.", (now - 3600).ToString() }));
            var mobEvent = new ServerGameEvent { Id = 501, Type = GameEventType.Mob, Created = now - Obravel.Extentions.IntExt.SecondsInDay, Finished = now + Obravel.Extentions.IntExt.SecondsInDay };
            var arenaEvent = new ServerGameEvent { Id = 502, Type = GameEventType.SingleArena, Created = now - 3 * Obravel.Extentions.IntExt.SecondsInDay, Finished = now - 3600 };
            var towerEvent = new ServerGameEvent { Id = 503, Type = GameEventType.Tower, Created = now - Obravel.Extentions.IntExt.SecondsInDay, Finished = now + Obravel.Extentions.IntExt.SecondsInDay };
            foreach (OtherPlayer p in OtherPlayers)
            {
                mobEvent.Values[p.UserId] = p.MobsKill / 10;
                arenaEvent.Values[p.UserId] = p.ArenaPoints;
            }
            arenaEvent.Values[AccountUserId] = StartArenaPoints;
            GameEvents.Add(mobEvent);
            GameEvents.Add(arenaEvent);
            GameEvents.Add(towerEvent);
        }

        static ServerGameEvent FindEvent(Dictionary<byte, object> p)
        {
            long id = Convert.ToInt64(p[(byte)CustomParameterCode.GameEventId]);
            ServerGameEvent ev = GameEvents.Find(e => e.Id == id);
            if (ev == null)
                throw new OperationError((short)CustomErrorCode.GameEventRewardCantFindGameEvent, "no game event " + id);
            return ev;
        }

        static List<KeyValuePair<long, int>> Standings(ServerGameEvent ev)
        {
            return ev.Values.OrderByDescending(v => v.Value).ToList();
        }

        static string PartyNameOf(long userId)
        {
            OtherPlayer player = OtherPlayers.Find(o => o.UserId == userId);
            return player != null ? player.PartyName : AccountPartyName ?? string.Empty;
        }

        // An event's leader and, when the account takes part, its value, place and whether it was rewarded (GameEventInfoData).
        static string EventInfo(ServerGameEvent ev)
        {
            List<KeyValuePair<long, int>> standings = Standings(ev);
            if (standings.Count == 0) return string.Empty;
            var info = new GameEventInfoData(PartyNameOf(standings[0].Key), standings[0].Value);
            int place = standings.FindIndex(v => v.Key == AccountUserId) + 1;
            if (place > 0)
                info.SetCurrent(PartyNameOf(AccountUserId), ev.Values[AccountUserId], ev.Rewarded.Contains(AccountUserId), place);
            return info.ToString();
        }

        // What the account does while an event of that type runs counts into it: kills add up, a score stands when it is its best.
        static void CountIntoEvents(GameEventType type, int value, bool best)
        {
            foreach (ServerGameEvent ev in GameEvents.Where(e => e.Type == type && e.Created <= CustomDate.Now && CustomDate.Now < e.Finished))
            {
                int old;
                ev.Values.TryGetValue(AccountUserId, out old);
                ev.Values[AccountUserId] = best ? Math.Max(old, value) : old + value;
            }
        }

        // The mobs a finished mission or dungeon killed (MobsKill: mob type and level -> count).
        static int Kills(Dictionary<byte, object> p)
        {
            var mobs = p.ContainsKey((byte)CustomParameterCode.MobsKill) ? p[(byte)CustomParameterCode.MobsKill] as System.Collections.IDictionary : null;
            return mobs == null ? 0 : mobs.Values.Cast<object>().Sum(count => Convert.ToInt32(count));
        }

        static bool RegisterSocialHandlers()
        {
            SeedSocial();
            Resetting += () =>
            {
                foreach (ServerGameEvent ev in GameEvents) ev.Rewarded.Clear();
                foreach (ServerGameEvent ev in GameEvents.Where(e => e.Type != GameEventType.SingleArena)) ev.Values.Remove(AccountUserId);
                EarnedAchievements.Clear();
            };

            Register((byte)CustomOperationCode.HeroProfile, p =>
            {
                long userId = Convert.ToInt64(p[(byte)CustomParameterCode.UserId]);
                if (userId == AccountUserId)
                {
                    ServerHero hero = AccountHero(AccountHeroType);
                    return new Dictionary<byte, object>
                    {
                        { (byte)CustomParameterCode.UserId, AccountUserId }, { (byte)CustomParameterCode.HeroId, hero.Id }, { (byte)CustomParameterCode.Experience, hero.Exp }, { (byte)CustomParameterCode.HeroType, (byte)hero.Type },
                        { (byte)CustomParameterCode.PartyName, AccountPartyName ?? string.Empty }, { (byte)CustomParameterCode.Skills, hero.Skills }, { (byte)CustomParameterCode.Inventory, new List<Dictionary<byte, object>>() },
                        { (byte)CustomParameterCode.RelationType, (byte)RelationType.None }, { (byte)CustomParameterCode.Online, true }, { (byte)CustomParameterCode.LevelProgress, AccountLevelProgress }, { (byte)CustomParameterCode.Level, AccountHeroes.Max(h => HeroExpLevel(h.Exp)) },
                        { (byte)CustomParameterCode.Reputation, AccountReputation }, { (byte)CustomParameterCode.BossesKill, 0 }, { (byte)CustomParameterCode.MobsKill, 0 }, { (byte)CustomParameterCode.Rank, OtherPlayers.Count(o => o.ArenaPoints > AccountArenaPoints) + 1 },
                        { (byte)CustomParameterCode.FriendsCount, RelationRows.Count }
                    };
                }
                OtherPlayer player = FindPlayer(userId);
                int rank = OtherPlayers.Count(o => o.ArenaPoints > player.ArenaPoints) + 1;
                Dictionary<byte, object> relation = RelationRows.Find(r => Convert.ToInt64(r[(byte)ParameterCode.AccountId]) == player.UserId);
                return new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.UserId, player.UserId }, { (byte)CustomParameterCode.HeroId, player.HeroId }, { (byte)CustomParameterCode.Experience, player.Exp }, { (byte)CustomParameterCode.HeroType, (byte)player.Hero },
                    { (byte)CustomParameterCode.PartyName, player.PartyName }, { (byte)CustomParameterCode.Skills, player.Skills }, { (byte)CustomParameterCode.Inventory, new List<Dictionary<byte, object>>() },
                    { (byte)CustomParameterCode.RelationType, relation != null ? (byte)relation[(byte)ParameterCode.RelationType] : (byte)RelationType.None },
                    { (byte)CustomParameterCode.Online, player.Online }, { (byte)CustomParameterCode.LevelProgress, 0 }, { (byte)CustomParameterCode.Level, HeroExpLevel(player.Exp) }, { (byte)CustomParameterCode.Reputation, player.Reputation },
                    { (byte)CustomParameterCode.BossesKill, player.BossesKill }, { (byte)CustomParameterCode.MobsKill, player.MobsKill }, { (byte)CustomParameterCode.Rank, rank }, { (byte)CustomParameterCode.FriendsCount, 0 }
                };
            });

            Register((byte)CustomOperationCode.RatingList, p =>
            {
                RatingType type = (RatingType)Convert.ToByte(p[(byte)CustomParameterCode.RatingType]);
                bool today = Convert.ToByte(p[(byte)CustomParameterCode.RatingPeriod]) == 0;   // the period: today (0) or all time (1)
                int skip = Convert.ToByte(p[(byte)CustomParameterCode.RatingSkip]);
                int take = Convert.ToByte(p[(byte)CustomParameterCode.RatingTake]);
                var rows = OtherPlayers.Where(o => o.Online || !today).OrderByDescending(o => o.Rating(type)).Skip(skip).Take(take)
                    .Select(o => new Dictionary<byte, object>
                    {
                        { (byte)ParameterCode.AccountId, o.UserId },
                        { (byte)ParameterCode.AccountName, o.PartyName },
                        { (byte)ParameterCode.RatingType, (byte)type },
                        { (byte)ParameterCode.Level, o.Rating(type) }
                    }).ToList();
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.Ratings, rows } };
            });

            Register((byte)CustomOperationCode.GameEventList, p =>
            {
                var answer = new Dictionary<byte, object>();
                if (Convert.ToBoolean(p[(byte)CustomParameterCode.IsNews])) answer[(byte)CustomParameterCode.News] = NewsRows.ToArray();
                if (Convert.ToBoolean(p[(byte)CustomParameterCode.IsGameEvents]))
                {
                    answer[(byte)CustomParameterCode.ListOfItem] = GameEvents.Select(e => new Dictionary<byte, object>
                    {
                        { (byte)CustomParameterCode.GameEventId, e.Id },
                        { (byte)ParameterCode.GameEventKind, (byte)e.Type },
                        { (byte)ParameterCode.Created, e.Created },
                        { (byte)ParameterCode.Finished, e.Finished },
                        { (byte)ParameterCode.Info, EventInfo(e) }
                    }).ToList();
                }
                return answer;
            });

            Register((byte)CustomOperationCode.GameEventInfoList, p =>
            {
                ServerGameEvent ev = FindEvent(p);
                var rows = new List<Dictionary<byte, object>>();
                int position = 0;
                foreach (KeyValuePair<long, int> standing in Standings(ev))
                {
                    OtherPlayer player = OtherPlayers.Find(o => o.UserId == standing.Key);
                    rows.Add(new Dictionary<byte, object>
                    {
                        { (byte)CustomParameterCode.GameEventInfoId, ev.Id },
                        { (byte)CustomParameterCode.UserId, standing.Key },
                        { (byte)CustomParameterCode.Level, player != null ? HeroExpLevel(player.Exp) : AccountHeroes.Max(h => HeroExpLevel(h.Exp)) },
                        { (byte)CustomParameterCode.PartyName, player != null ? player.PartyName : AccountPartyName ?? string.Empty },
                        { (byte)CustomParameterCode.GameEventInfoPosition, ++position },
                        { (byte)CustomParameterCode.GameEventInfoEventValue, standing.Value }
                    });
                }
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.ListOfItem, rows }, { (byte)CustomParameterCode.GameEventInfoRewarded, ev.Rewarded.Contains(AccountUserId) } };
            });

            // The reward of an ended event, by the account's place in it; once.
            Register((byte)CustomOperationCode.GameEventReward, p =>
            {
                ServerGameEvent ev = FindEvent(p);
                if (ev.Rewarded.Contains(AccountUserId))
                    throw new OperationError((short)CustomErrorCode.AlreadyBeenRewarded, "already rewarded");
                if (ev.Finished > CustomDate.Now)
                    throw new OperationError((short)CustomErrorCode.GameEventRewardFailed, "the event has not ended");
                long self = AccountUserId;
                if (!ev.Values.ContainsKey(self))
                    throw new OperationError((short)CustomErrorCode.GameEventRewardCantFind, "the account took no part in the event");
                int place = Standings(ev).FindIndex(s => s.Key == self) + 1;
                Funds funds;
                int reputation;
                GameEventHelper.Reward(place, ev.Type, ev.Values[self], out funds, out reputation);
                ev.Rewarded.Add(AccountUserId);
                AccountFunds = AccountFunds + funds;
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.ChangeGold, funds.Gold }, { (byte)CustomParameterCode.ChangeCrystal, funds.Crystal }, { (byte)CustomParameterCode.ChangeTeeth, funds.Teeth }, { (byte)CustomParameterCode.ChangeReputation, reputation } };
            });

            Register((byte)CustomOperationCode.Achievements, p =>
            {
                var achievements = new Dictionary<byte, object>();
                int flags = p.ContainsKey(152) && p[152] != null ? Convert.ToInt32(p[152]) : 0;
                foreach (RatingType rating in Enum.GetValues(typeof(RatingType)))
                {
                    if ((flags & (1 << (int)rating)) == 0) continue;
                    foreach (AchievementType achievement in rating.ToAchievements() ?? new AchievementType[0])
                        achievements[(byte)achievement] = EarnedAchievements.Contains((byte)achievement);
                }
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.Achievements, achievements } };
            });

            Register((byte)CustomOperationCode.ChangeRelation, p =>
            {
                long userId = Convert.ToInt64(p[(byte)CustomParameterCode.UserId]);
                byte relationType = Convert.ToByte(p[(byte)CustomParameterCode.RelationType]);
                OtherPlayer player = FindPlayer(userId);
                RelationRows.RemoveAll(r => Convert.ToInt64(r[(byte)ParameterCode.AccountId]) == userId);
                if (relationType != (byte)RelationType.None && relationType != (byte)RelationType.Removed)
                {
                    RelationRows.Add(new Dictionary<byte, object>
                    {
                        { (byte)ParameterCode.AccountId, userId },
                        { (byte)ParameterCode.AccountName, player.PartyName },
                        { (byte)ParameterCode.RelationType, relationType },
                        { (byte)ParameterCode.AccountOnline, player.Online }
                    });
                }
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.SendMessage, p =>
            {
                long to = Convert.ToInt64(p[(byte)CustomParameterCode.UserId]);
                string text = (string)p[(byte)CustomParameterCode.Message];
                if (string.IsNullOrEmpty(text))
                    throw new OperationError((short)CustomErrorCode.SendMessageFailed, "empty message");
                Dictionary<byte, object> relation = RelationRows.Find(r => Convert.ToInt64(r[(byte)ParameterCode.AccountId]) == to);
                if (relation != null && Convert.ToByte(relation[(byte)ParameterCode.RelationType]) == (byte)RelationType.Block)
                    throw new OperationError((short)CustomErrorCode.SendMessageBlocked, "blocked");
                FindPlayer(to);
                SentMessages.Add(new KeyValuePair<long, string>(to, text));
                return new Dictionary<byte, object>();
            });
            return true;
        }

        // The hero level of an experience total (the game's level table).
        static int HeroExpLevel(int exp)
        {
            try { return ExpHelper.Calc(exp).level; }
            catch (Exception) { return 1; }
        }
    }
}
