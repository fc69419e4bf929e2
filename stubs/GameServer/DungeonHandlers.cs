// Stand-in for the game server's dungeon and tower topic: the account's dungeon progress (per dungeon: the level
// reached and the time it opens again, encoded as DungeonLevelHelper reads it) and its tower info (the highest
// floor cleared), and the operations: UnlockTheDungeon 147 (takes the restart price in crystals and opens the
// dungeon now), FinishTheDungeon 146 (a won dungeon goes one level up and closes for a while; the client adds the
// looted gold itself), EnterTheTower 156, FinishTowerLevel 157 and Revive 181 (its price is charged when the dungeon or tower run ends).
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
        // The tower info as FinishTowerLevelHelper.ParseTowerInfo reads it: score * 1000 + the highest floor cleared.
        public static int TowerInfo;
        public static int TowerCurrentFloor;
        public static int ReviveCount;
        // the crystals of the revives taken in the running dungeon or tower, charged when it ends (as FinishLevel charges a mission's)
        static int reviveCrystals;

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
            int type = Convert.ToByte(p[(byte)CustomParameterCode.DungeonType]);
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
            Resetting += () =>
            {
                for (int i = 0; i < DungeonRows.Length; i++) DungeonRows[i] = new DungeonProgress(1, 0);
                TowerInfo = 0;
                TowerCurrentFloor = 0;
                ReviveCount = 0;
                reviveCrystals = 0;
            };
            Register((byte)CustomOperationCode.UnlockTheDungeon, p =>
            {
                DungeonProgress dungeon = Dungeon(p);
                var answer = new Dictionary<byte, object>();
                if (dungeon.NextStartTime > CustomDate.Now)
                {
                    Funds price = DungeonLevelHelper.GetRestartPrice(dungeon.NextStartTime);
                    if (AccountFunds.Crystal < price.Crystal)
                        throw new OperationError((short)CustomErrorCode.OperationInvalid, "not enough crystals");
                    AccountFunds = AccountFunds - price;
                    answer[(byte)CustomParameterCode.ChangeCrystal] = -price.Crystal;
                }
                dungeon.NextStartTime = CustomDate.Now;
                answer[(byte)CustomParameterCode.DungeonInfo] = DungeonInfoBytes();
                return answer;
            });
            Register((byte)CustomOperationCode.FinishTheDungeon, p =>
            {
                DungeonType type = (DungeonType)Convert.ToByte(p[(byte)CustomParameterCode.DungeonType]);
                DungeonProgress dungeon = Dungeon(p);
                bool won = p.ContainsKey((byte)CustomParameterCode.IsCompleted) && (bool)p[(byte)CustomParameterCode.IsCompleted];
                var answer = new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.ListOfItem, new List<Dictionary<byte, object>>() },
                    { (byte)CustomParameterCode.SocialShareBonus, 0 }
                };
                // the looted gold and the level's teeth (the client adds them itself), one item a bag
                int bags = p.ContainsKey((byte)CustomParameterCode.Bags) ? Convert.ToInt32(p[(byte)CustomParameterCode.Bags]) : 0;
                int silverBags = p.ContainsKey((byte)CustomParameterCode.SilverBags) ? Convert.ToInt32(p[(byte)CustomParameterCode.SilverBags]) : 0;
                int gold = p.ContainsKey((byte)CustomParameterCode.Gold) ? Convert.ToInt32(p[(byte)CustomParameterCode.Gold]) : 0;
                int teeth = 0;
                try { teeth = DungeonLevelHelper.GetTeethDrop(type, dungeon.LevelNumber).Teeth; } catch (Exception) { }
                AccountFunds = AccountFunds + new Funds(gold, 0, teeth);
                for (int i = 0; i < bags + silverBags; i++)
                {
                    ServerItem item = BagItem();
                    if (item != null) ((List<Dictionary<byte, object>>)answer[(byte)CustomParameterCode.ListOfItem]).Add(item.ToRow());
                }
                if (won)
                {
                    dungeon.NextStartTime = CustomDate.Now + DungeonDelay(dungeon.LevelNumber + 1, type);
                    dungeon.LevelNumber++;
                }
                answer[(byte)CustomParameterCode.DungeonInfo] = DungeonInfoBytes();
                CountIntoEvents(GameEventType.Mob, Kills(p), false);
                return ChargeRevives(answer);
            });
            Register((byte)CustomOperationCode.EnterTheTower, p =>
            {
                bool isNew = p.ContainsKey((byte)CustomParameterCode.IsNew) && (bool)p[(byte)CustomParameterCode.IsNew];
                short maxFloor; int score;
                FinishTowerLevelHelper.ParseTowerInfo(TowerInfo, out maxFloor, out score);
                Funds price = FinishTowerLevelHelper.GetEnterFunds(maxFloor);
                if (AccountFunds.Gold < price.Gold)
                    throw new OperationError((short)CustomErrorCode.OperationInvalid, "not enough gold");
                AccountFunds = AccountFunds - price;
                TowerCurrentFloor = isNew ? 1 : maxFloor + 1;
                ReviveCount = 0;
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.ChangeGold, -price.Gold } };
            });
            Register((byte)CustomOperationCode.FinishTowerLevel, p =>
            {
                short floor = Convert.ToInt16(p[(byte)CustomParameterCode.Level]);
                bool cleared = p.ContainsKey((byte)CustomParameterCode.IsCompleted) && (bool)p[(byte)CustomParameterCode.IsCompleted];
                short maxFloor; int score;
                FinishTowerLevelHelper.ParseTowerInfo(TowerInfo, out maxFloor, out score);
                if (cleared && floor > maxFloor)
                {
                    // the floors cleared in this run pay their gold and score, with the bonus of floors in a row;
                    // the client adds the gold itself. Tower info: score * 1000 + the highest floor cleared.
                    Funds reward; int runScore;
                    FinishTowerLevelHelper.GetReward((short)(maxFloor + 1), floor, out reward, out runScore, true);
                    AccountFunds = AccountFunds + reward;
                    TowerInfo = runScore * 1000 + floor;
                    CountIntoEvents(GameEventType.Tower, runScore, true);
                }
                if (cleared) TowerCurrentFloor = floor + 1;
                return ChargeRevives(new Dictionary<byte, object> { { (byte)CustomParameterCode.TowerInfo, TowerInfo }, { (byte)CustomParameterCode.SocialShareBonus, 0 } });
            });
            Register((byte)CustomOperationCode.Revive, p =>
            {
                // the revive's price by its number in the run (the revive popup's price)
                int price = ReviveHelper.GetFunds(Convert.ToByte(p[(byte)CustomParameterCode.ReviveCount])).Crystal;
                if (AccountFunds.Crystal < reviveCrystals + price)
                    throw new OperationError((short)CustomErrorCode.ReviveFailed, "not enough crystals");
                ReviveCount++;
                reviveCrystals += price;
                return new Dictionary<byte, object>();
            });
            return true;
        }

        // The run's revives are paid: the account's crystals and the client's (ChangeCrystal) lower by their price.
        static Dictionary<byte, object> ChargeRevives(Dictionary<byte, object> answer)
        {
            if (reviveCrystals == 0) return answer;
            AccountFunds = AccountFunds - new Funds(0, reviveCrystals, 0);
            answer[(byte)CustomParameterCode.ChangeCrystal] = -reviveCrystals;
            reviveCrystals = 0;
            return answer;
        }
    }
}
