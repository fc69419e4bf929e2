// Stand-in for the game server's single arena topic: GetSingleArenaHeroes 138 (the other players one may attack,
// SingleArenaUserDTO rows), UserHeroes 137 (a player's defender heroes, HeroDTO rows), StartSingleArena 136 (a
// fight gets its number and finish code, and the account pays the fight's price), FinishSingleArena 139 (the
// fight's result: arena points for a win, for the fight that was started with that number and code) and
// SetHeroForDefenderArena 140 (the account's own defender party, as hero ids). GameServer.Reset drops them.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Operations;
using Common.Types;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        static readonly bool arenaHandlers = RegisterArenaHandlers();

        public const short ArenaWinPoints = 10;
        public const short ArenaLossPoints = -5;

        public class ArenaFight
        {
            public short Number;
            public byte FinishLevelCode;
            public long DefenderUserId;
            public bool Finished;
        }

        public const int StartArenaPoints = 100;
        public static int AccountArenaPoints = StartArenaPoints;
        public static readonly List<long> DefenderHeroes = new List<long>();
        public static readonly List<ArenaFight> ArenaFights = new List<ArenaFight>();
        static readonly Random arenaRandom = new Random(1138);
        static short lastArenaNumber;

        static bool RegisterArenaHandlers()
        {
            Resetting += () =>
            {
                AccountArenaPoints = StartArenaPoints;
                DefenderHeroes.Clear();
                ArenaFights.Clear();
            };
            Register((byte)CustomOperationCode.GetSingleArenaHeroes, p =>
            {
                var ranked = OtherPlayers.OrderByDescending(o => o.ArenaPoints).ToList();
                var rows = ranked.Select(o => new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.Heroes, new[] { (byte)o.Hero } },
                    { (byte)CustomParameterCode.UserId, o.UserId },
                    { (byte)CustomParameterCode.Level, HeroExpLevel(o.Exp) },
                    { (byte)CustomParameterCode.PartyName, o.PartyName },
                    { 127, ranked.IndexOf(o) + 1 },
                    { 126, o.ArenaPoints }
                }).ToList();
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.ListOfItem, rows } };
            });

            Register((byte)CustomOperationCode.UserHeroes, p =>
            {
                OtherPlayer player = FindPlayer(Convert.ToInt64(p[(byte)CustomParameterCode.UserId]));
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.Heroes, new List<Dictionary<byte, object>> { HeroDtoRow(player) } } };
            });

            Register((byte)CustomOperationCode.StartSingleArena, p =>
            {
                OtherPlayer player = FindPlayer(Convert.ToInt64(p[(byte)CustomParameterCode.UserId]));
                Funds price = SingleArenaHelper.GetFightPrice();
                Pay(price, (short)CustomErrorCode.StartSingleArenaFailed);
                var fight = new ArenaFight
                {
                    Number = ++lastArenaNumber,
                    FinishLevelCode = (byte)arenaRandom.Next(1, 256),
                    DefenderUserId = player.UserId
                };
                ArenaFights.Add(fight);
                Dictionary<byte, object> answer = FundsChange(price, NoFunds);
                answer[(byte)CustomParameterCode.FinishLevelCode] = fight.FinishLevelCode;
                answer[88] = fight.Number;
                return answer;
            });

            Register((byte)CustomOperationCode.FinishSingleArena, p =>
            {
                short number = Convert.ToInt16(p[88]);
                int code = Convert.ToInt32(p[(byte)CustomParameterCode.FinishLevelCode]);
                ArenaFight fight = ArenaFights.Find(f => f.Number == number);
                if (fight == null || fight.Finished)
                    throw new OperationError((short)CustomErrorCode.FinishSingleArenaFailed, "no arena fight " + number);
                if (code != fight.FinishLevelCode)
                    throw new OperationError((short)CustomErrorCode.UserWrongFinishCode, "wrong finish code");
                fight.Finished = true;
                bool won = Convert.ToBoolean(p[(byte)CustomParameterCode.IsCompleted]);
                short points = won ? ArenaWinPoints : ArenaLossPoints;
                AccountArenaPoints = Math.Max(0, AccountArenaPoints + points);
                OtherPlayer defender = OtherPlayers.Find(o => o.UserId == fight.DefenderUserId);
                if (defender != null && won) defender.ArenaPoints = Math.Max(0, defender.ArenaPoints - ArenaWinPoints / 2);
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.FinishLevelCode, (byte)arenaRandom.Next(1, 256) }, { (byte)CustomParameterCode.ArenaPoint, points } };
            });

            Register((byte)CustomOperationCode.SetHeroForDefenderArena, p =>
            {
                long heroId = Convert.ToInt64(p[(byte)CustomParameterCode.HeroId]);
                long newHeroId = Convert.ToInt64(p[(byte)CustomParameterCode.NewHeroId]);
                int index = DefenderHeroes.IndexOf(heroId);
                if (index >= 0) DefenderHeroes[index] = newHeroId;
                else if (!DefenderHeroes.Contains(newHeroId)) DefenderHeroes.Add(newHeroId);
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.PartyIds, new List<long>(DefenderHeroes) } };
            });
            return true;
        }
    }
}
