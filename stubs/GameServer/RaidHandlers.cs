// Game server stand-in: the castle and the raids (GetRecommendedCastle 144 is in Account.cs). CastleLevelInfo (172)
// lists the castle floors with their players (only this player is online, in the floor room it is in), and
// FinishRaid (168) pays a won raid its funds and reputation into the account (as the client's FinishRaidHelper
// reckons them) and hands out a new finish-level code.
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations;
using Common.Types;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        // The floors that the elevator offers (ChooseLevelUI).
        public const short CastleFloors = 10;
        const string CastleRoomPrefix = "CastleFloor";

        static readonly bool raidHandlers = RegisterRaidHandlers();

        static bool RegisterRaidHandlers()
        {
            Register((byte)CustomOperationCode.CastleLevelInfo, p =>
            {
                short current = CurrentCastleFloor();
                List<Dictionary<byte, object>> levels = new List<Dictionary<byte, object>>();
                for (short floor = 1; floor <= CastleFloors; floor++)
                {
                    levels.Add(new Dictionary<byte, object>
                    {
                        { (byte)CustomParameterCode.CastleLevel, floor },
                        { (byte)CustomParameterCode.UserCountOnCastleLevel, (byte)(floor == current ? 1 : 0) },
                        { (byte)CustomParameterCode.FriendCountOnCastleLevel, (byte)0 },
                    });
                }
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.ListOfItem, levels } };
            });

            Register((byte)CustomOperationCode.FinishRaid, p =>
            {
                RaidType raidType = (RaidType)Convert.ToByte(p[(byte)CustomParameterCode.RaidType]);
                byte raidBossLevel = Convert.ToByte(p[(byte)CustomParameterCode.Level]);
                bool completed = Convert.ToBoolean(p[(byte)CustomParameterCode.IsCompleted]);
                Dictionary<byte, object> response = new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.ListOfItem, new List<Dictionary<byte, object>>() },
                    { (byte)CustomParameterCode.SocialShareBonus, 0 },
                };
                if (completed)
                {
                    Funds funds = FinishRaidHelper.GetFunds(raidType, raidBossLevel);
                    int reputation = FinishRaidHelper.GetReputation(raidType, raidBossLevel);
                    AccountFunds = AccountFunds + funds;
                    AccountReputation += reputation;
                    // the client adds the raid's funds itself (LevelProgress.SetLoot -> OnMissionFinished): only the reputation is told
                    if (reputation != 0) response[(byte)CustomParameterCode.ChangeReputation] = reputation;
                }
                AccountFinishLevelCode = (byte)(AccountFinishLevelCode % 255 + 1);
                response[(byte)CustomParameterCode.FinishLevelCode] = AccountFinishLevelCode;
                return response;
            });
            return true;
        }

        // The castle floor of the room this player is in (the Photon cloud knows it), 0 when not in a castle room.
        static short CurrentCastleFloor()
        {
            Room room = PhotonNetwork.room;
            short floor;
            if (room != null && room.name != null && room.name.StartsWith(CastleRoomPrefix, StringComparison.Ordinal)
                && short.TryParse(room.name.Substring(CastleRoomPrefix.Length), out floor))
                return floor;
            return 0;
        }
    }
}
