// Stand-in for the game server's account topic: the one account of this machine (user id, party name, funds,
// potions, heroes with their experience, skills and party, the leader, the level progress, the client data
// blob that mirrors the client's LocalData, the language, the social friends and connections) and the
// operations of logging in and choosing a hero: SyncStorage 148 (the game data, GameData.cs), UserInfo 201,
// GetClientData 154 / UpdateClientData 155, ChangeName 199, ChangeHero 200 (the new leader takes the open next-level
// quest over), UnlockHero 145,
// GetRecommendedCastle 144, UpdateSocialFriends 151, ChangeLanguage 159, ConnectAuth 160, DisConnectAuth 158.
// Requests are read and answers built with the game's own Request/Response classes (ServerOperationMapper).
// A new account has no party name yet (the client asks for one), 2500 gold, the three default heroes (AxeMan leads,
// SwordsMan and Archer follow; each with its first ability only) and the Mage locked. GameServer.Reset (Resetting)
// starts a new account, and the account kept in the data folder is loaded again (AccountFile.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        public class ServerHero
        {
            public long Id;
            public HeroType Type;
            public int Exp;
            // a new hero's abilities (HeroData reads two digits an ability): the first one only
            public long Skills = AbilityHelper.DefaultSkills[0] + AbilityHelper.DefaultSkills[1] * 100L + AbilityHelper.DefaultSkills[2] * 10000L;
        }

        public const long AccountUserId = 1;
        public static string AccountPartyName;
        public static Funds AccountFunds;
        public static int AccountReputation;
        public static int AccountHealthPotions;
        public static int AccountManaPotions;
        public static int AccountLevelProgress;
        public static long AccountPromotions;
        public static long AccountDailyPromotions;
        public static bool AccountIsPurchase;
        public static readonly List<ServerHero> AccountHeroes = new List<ServerHero>();
        public static long AccountLeaderId;
        public static byte[] AccountClientData;
        public static int AccountClientDataHash;
        public static byte AccountLanguage;
        public static byte AccountPlatform;
        public static string[] AccountSocialFriends = new string[0];
        public static readonly Dictionary<byte, object> AccountSocialConnects = new Dictionary<byte, object>();
        public static byte AccountFinishLevelCode;

        static readonly Random accountRandom = new Random();

        // The default heroes of a new account, in party order.
        static readonly HeroType[] DefaultHeroes = { HeroType.AxeMan, HeroType.SwordsMan, HeroType.Archer };

        public static HeroType AccountHeroType
        {
            get
            {
                ServerHero leader = AccountHeroes.Find(h => h.Id == AccountLeaderId);
                return leader != null ? leader.Type : HeroType.AxeMan;
            }
        }

        public static ServerHero AccountHero(HeroType type)
        {
            return AccountHeroes.Find(h => h.Type == type);
        }

        // registers after the fields above are set (field initializers run in the order they are written)
        static readonly bool accountHandlers = RegisterAccountHandlers();

        static bool RegisterAccountHandlers()
        {
            NewAccount();
            Resetting += NewAccount;

            Register((byte)CustomOperationCode.SyncStorage, p =>
            {
                var request = ServerOperationMapper.Get<SyncStorageRequest>(p);
                bool upToDate = request.Version == GameDataVersion;
                return Answer(new SyncStorageResponse(upToDate ? null : GameDataRows(), GameDataVersion, null));
            });

            Register((byte)CustomOperationCode.UserInfo, p =>
            {
                var request = ServerOperationMapper.Get<UserInfoRequest>(p);
                AccountLanguage = request.Language;
                AccountPlatform = request.DevicePlatform;
                AccountFinishLevelCode = (byte)accountRandom.Next(1, 256);
                ComeBack();
                return Answer(new UserInfoResponse(UserRow(), new List<Dictionary<byte, object>>(QuestRows),
                    new Dictionary<byte, object>(AccountSocialConnects), GameDataVersion, AccountFinishLevelCode,
                    HeroRows(), new List<Dictionary<byte, object>>(), AccountIsPurchase));
            });

            Register((byte)CustomOperationCode.GetClientData, p =>
            {
                var request = ServerOperationMapper.Get<ClientDataRequest>(p);
                if (AccountClientData == null)
                {
                    // nothing kept yet: the client's copy becomes the account's
                    AccountClientData = request.ClientData;
                    AccountClientDataHash = request.Hash;
                }
                return Answer(new ClientDataResponse(AccountClientData, AccountClientDataHash));
            });

            Register((byte)CustomOperationCode.UpdateClientData, p =>
            {
                var request = ServerOperationMapper.Get<ClientDataRequest>(p);
                AccountClientData = request.ClientData;
                AccountClientDataHash = request.Hash;
                return Answer(new ClientDataResponse(AccountClientData, AccountClientDataHash));
            });

            Register((byte)CustomOperationCode.ChangeName, p =>
            {
                var request = ServerOperationMapper.Get<ChangeNameRequest>(p);
                if (string.IsNullOrEmpty(request.NewName) || request.NewName.Trim().Length == 0)
                    throw new OperationError((short)CustomErrorCode.OperationInvalid, "empty party name");
                AccountPartyName = request.NewName;
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.ChangeHero, p =>
            {
                var request = ServerOperationMapper.Get<ChangeHeroRequest>(p);
                if (!AccountHeroes.Exists(h => h.Id == request.HeroId))
                    throw new OperationError((short)CustomErrorCode.OperationInvalid, "no such hero: " + request.HeroId);
                AccountLeaderId = request.HeroId;
                return NextLevelForLeader(Answer(new ChangeHeroResponse(HeroRows(), new List<Dictionary<byte, object>>())));
            });

            Register((byte)CustomOperationCode.UnlockHero, p =>
            {
                var request = ServerOperationMapper.Get<UnlockHeroRequest>(p);
                var type = (HeroType)request.HeroType;
                if (AccountHero(type) == null)
                    AccountHeroes.Add(new ServerHero { Id = HeroIdOf(type), Type = type });
                return Answer(new UnlockHeroResponse(HeroRows(), new List<Dictionary<byte, object>>()));
            });

            Register((byte)CustomOperationCode.GetRecommendedCastle, p =>
            {
                var request = ServerOperationMapper.Get<GetRecommendedCastleRequest>(p);
                // the floor of players of about the same level: one floor for each ten levels
                int level = request.CurrentHeroLevel ?? 1;
                return Answer(new GetRecommendedCastleResponce((short)(1 + level / 10)));
            });

            Register((byte)CustomOperationCode.UpdateFBFrieds, p =>
            {
                var request = ServerOperationMapper.Get<UpdateSocialFriendsRequest>(p);
                AccountSocialFriends = request.Ids ?? new string[0];
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.ChangeLanguage, p =>
            {
                var request = ServerOperationMapper.Get<ChangeLanguageRequest>(p);
                AccountLanguage = request.Language;
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.ConnectAuth, p =>
            {
                var request = ServerOperationMapper.Get<ConnectRequest>(p);
                var auth = new Common.Types.AuthData(request.AuthParams);
                if (auth.Kind == LoginInfoKind.Guest || string.IsNullOrEmpty(auth.LoginId))
                    throw new OperationError((short)CustomErrorCode.ConnectFailed, "no social account to connect");
                AccountSocialConnects[(byte)auth.Kind] = auth.LoginId;
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.DisConnectAuth, p =>
            {
                var request = ServerOperationMapper.Get<DisConnectRequest>(p);
                if (!AccountSocialConnects.Remove(request.LoginInfoKind))
                    throw new OperationError((short)CustomErrorCode.DisConnectFailed, "not connected");
                return new Dictionary<byte, object>();
            });
            return true;
        }

        static void NewAccount()
        {
            AccountPartyName = string.Empty;
            AccountFunds = new Funds(2500, 20, 0);   // the gold the village tutorial shows a new player (HomeTutorialScript.Awake)
            AccountReputation = 0;
            AccountHealthPotions = 6;   // ... and its potions (the tutorial shows 1 of them until its purchase)
            AccountManaPotions = 3;
            AccountLevelProgress = -1;   // no mission finished yet (Forest1 is level 0)
            AccountPromotions = 0;
            AccountDailyPromotions = 0;
            AccountIsPurchase = false;
            AccountHeroes.Clear();
            foreach (HeroType type in DefaultHeroes)
                AccountHeroes.Add(new ServerHero { Id = HeroIdOf(type), Type = type });
            AccountLeaderId = HeroIdOf(DefaultHeroes[0]);
            AccountClientData = null;
            AccountClientDataHash = 0;
            AccountSocialFriends = new string[0];
            AccountSocialConnects.Clear();
        }

        static long HeroIdOf(HeroType type)
        {
            return AccountUserId * 100 + 10 + (long)type;
        }

        // The response's parameters, without the optional ones it leaves empty.
        static Dictionary<byte, object> Answer<T>(T response)
        {
            var parameters = ServerOperationMapper.ToDictionary(response);
            foreach (byte key in parameters.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList())
                parameters.Remove(key);
            return parameters;
        }

        // The user as UserResponseData reads it.
        static Dictionary<byte, object> UserRow()
        {
            var user = new UserResponseData
            {
                Id = AccountUserId,
                PartyName = AccountPartyName,
                LevelProgress = AccountLevelProgress,
                Reputation = AccountReputation,
                Gold = AccountFunds.Gold,
                Crystal = AccountFunds.Crystal,
                Teeth = AccountFunds.Teeth,
                HealthPotionCount = AccountHealthPotions,
                ManaPotionCount = AccountManaPotions,
                Promotions = AccountPromotions,
                DailyPromotions = AccountDailyPromotions,
                LocalQuests = LocalQuestMask,
                TowerInfo = TowerInfo,
                DungeonInfo = DungeonInfoBytes(),
                HeroId = AccountLeaderId,
                MagicBoxCount = 0,
                IsSyncClientLog = AccountSyncClientLog,
            };
            return user.Serialize();
        }

        // A hero's party: the account's other heroes, the default ones first, two of them; in the leader's, a hired hero in the place it took.
        static long[] PartyOf(ServerHero hero)
        {
            return AccountHeroes.Where(h => h.Id != hero.Id)
                .OrderBy(h => Array.IndexOf(DefaultHeroes, h.Type) < 0 ? 99 : Array.IndexOf(DefaultHeroes, h.Type))
                .Take(2).Select(h => hero.Id == AccountLeaderId && HiredInPlaceOf.ContainsValue(h.Id) ? HiredInPlaceOf.First(p => p.Value == h.Id).Key : h.Id).ToArray();
        }

        // The heroes as HeroResponseData reads them, each with its items.
        public static List<Dictionary<byte, object>> HeroRows()
        {
            var rows = new List<Dictionary<byte, object>>();
            foreach (ServerHero hero in AccountHeroes)
            {
                rows.Add(new Dictionary<byte, object>
                {
                    { (byte)ParameterCode.Id, hero.Id },
                    { (byte)ParameterCode.AccountId, AccountUserId },
                    { (byte)ParameterCode.AccountName, AccountPartyName },
                    { (byte)ParameterCode.Type, (byte)hero.Type },
                    { (byte)ParameterCode.Exp, hero.Exp },
                    { (byte)ParameterCode.Party, PartyOf(hero) },
                    { (byte)ParameterCode.Skills, hero.Skills },
                    { (byte)ParameterCode.HeroItemsList, HeroItemRows(hero.Type).ToArray() },
                });
            }
            rows.AddRange(HiredHeroes.Select(id => HeroRow(OtherPlayers.Find(o => o.HeroId == id))));   // the hired heroes of the party
            return rows;
        }
    }
}
