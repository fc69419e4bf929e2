// Stand-in for the game server's dungeon and tower topic: the account's dungeon progress (per dungeon: the level
// reached and the time it opens again, encoded as DungeonLevelHelper reads it) and its tower info (the highest
// floor cleared), and the operations: UnlockTheDungeon 147 (takes the restart price in crystals and opens the
// dungeon now), FinishTheDungeon 146 (a won dungeon goes one level up and closes for a while; the client adds the
// looted gold itself), EnterTheTower 156, FinishTowerLevel 157 and Revive 181.
// The UserInfo handler (Account) may send DungeonInfoBytes() and TowerInfo with the user.
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations;
using Common.Types;
using Obravel.Common;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        static readonly bool dungeonHandlers = RegisterDungeonHandlers();

        // Per DungeonType (Desert, Swamp): the dungeon level reached and the time it opens again.
        public static readonly DungeonProgress[] DungeonRows = { new DungeonProgress(1, 0), new DungeonProgress(1, 0) };
        // The highest tower floor cleared.
        public static int TowerInfo;
        public static int TowerCurrentFloor;
        public static int ReviveCount;

        public static byte[] DungeonInfoBytes()
        {
            var values = new object[DungeonRows.Length * 2];
            for (int i = 0; i < DungeonRows.Length; i++)
            {
                values[2 * i] = DungeonRows[i].LevelNumber;
                values[2 * i + 1] = DungeonRows[i].NextStartTime;
            }
            return DungeonLevelHelper.DungeonInfoToBytes(values);
        }

        static DungeonProgress Dungeon(Dictionary<byte, object> p)
        {
            int type = Convert.ToByte(p[76]);
            if (type >= DungeonRows.Length)
                throw new OperationError((short)CustomErrorCode.OperationInvalid, "no dungeon " + type);
            return DungeonRows[type];
        }

        // How long a dungeon stays closed after a run: the game's own rule when its data is at hand, else ten minutes.
        static int DungeonDelay(int level, DungeonType type)
        {
            try { return DungeonLevelHelper.TimeNextStart(level, type); }
            catch (Exception) { return 600; }
        }

        static bool RegisterDungeonHandlers()
        {
            Register((byte)CustomOperationCode.UnlockTheDungeon, p =>
            {
                DungeonProgress dungeon = Dungeon(p);
                var answer = new Dictionary<byte, object>();
                if (dungeon.NextStartTime > CustomDate.Now)
                {
                    Funds price = DungeonLevelHelper.GetRestartPrice(dungeon.NextStartTime);
                    answer[99] = -price.Crystal;
                }
                dungeon.NextStartTime = CustomDate.Now;
                answer[80] = DungeonInfoBytes();
                return answer;
            });
            Register((byte)CustomOperationCode.FinishTheDungeon, p =>
            {
                DungeonType type = (DungeonType)Convert.ToByte(p[76]);
                DungeonProgress dungeon = Dungeon(p);
                bool won = p.ContainsKey(168) && (bool)p[168];
                var answer = new Dictionary<byte, object>
                {
                    { 175, new List<Dictionary<byte, object>>() },
                    { 91, 0 }
                };
                if (won)
                {
                    dungeon.NextStartTime = CustomDate.Now + DungeonDelay(dungeon.LevelNumber + 1, type);
                    dungeon.LevelNumber++;
                }
                answer[80] = DungeonInfoBytes();
                return answer;
            });
            Register((byte)CustomOperationCode.EnterTheTower, p =>
            {
                bool isNew = p.ContainsKey(109) && (bool)p[109];
                TowerCurrentFloor = isNew ? 1 : TowerInfo + 1;
                ReviveCount = 0;
                return new Dictionary<byte, object>();
            });
            Register((byte)CustomOperationCode.FinishTowerLevel, p =>
            {
                int floor = Convert.ToInt32(p[182]);
                bool cleared = p.ContainsKey(168) && (bool)p[168];
                if (cleared && floor > TowerInfo) TowerInfo = floor;
                if (cleared) TowerCurrentFloor = floor + 1;
                return new Dictionary<byte, object> { { 111, TowerInfo }, { 91, 0 } };
            });
            Register((byte)CustomOperationCode.Revive, p =>
            {
                ReviveCount++;
                return new Dictionary<byte, object>();
            });
            return true;
        }
    }
}
