// Stand-in for the game server's shop topic: real-money purchases StartBuyResources 141 and BuyResources 183
// (a package is given only for a receipt the store really issued, see stubs/IAP; the store of the stand-in
// charges nobody, so without a test's paid purchase the answer is "not paid"), the tavern HeroesForParty 170 and
// BuyHeroForParty 167 (hire another player's hero for the price the tavern shows, into the leader's party in the place it took, or one's own back for free), UpgradeSkill 182 (unlock or
// upgrade an ability of the current hero at AbilityHelper's price) and FyberTransaction 143 (the reward of a
// watched video: the ad stand-ins never show one, so there is no transaction to reward), and a chest's loot (BuyItem).
// Prices are taken from the account's funds (AccountFunds) and the answer carries the change (ChangePropertiesDTO).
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
        static readonly bool shopHandlers = RegisterShopHandlers();

        // Packages whose purchase has started (StartBuyResources) and not yet been paid.
        public static readonly HashSet<ResourcesShopItemType> PendingPurchases = new HashSet<ResourcesShopItemType>();
        // Heroes of other players hired into the account's party.
        public static readonly List<long> HiredHeroes = new List<long>();
        // ... and the own hero whose place in the leader's party each took.
        public static readonly Dictionary<long, long> HiredInPlaceOf = new Dictionary<long, long>();

        static Dictionary<byte, object> FundsChange(Funds paid, Funds got)
        {
            return new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.ChangeGold, got.Gold - paid.Gold },
                { (byte)CustomParameterCode.ChangeCrystal, got.Crystal - paid.Crystal },
                { (byte)CustomParameterCode.ChangeTeeth, got.Teeth - paid.Teeth }
            };
        }

        static bool RegisterShopHandlers()
        {
            Resetting += () => { PendingPurchases.Clear(); HiredHeroes.Clear(); HiredInPlaceOf.Clear(); };
            Register((byte)CustomOperationCode.StartBuyResources, p =>
            {
                PendingPurchases.Add((ResourcesShopItemType)Convert.ToByte(p[(byte)CustomParameterCode.ResourcePackage]));
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.BuyResources, p =>
            {
                var package = (ResourcesShopItemType)Convert.ToByte(p[(byte)CustomParameterCode.ResourcePackage]);
                string receipt = p.ContainsKey((byte)CustomParameterCode.Receipt) ? p[(byte)CustomParameterCode.Receipt] as string : null;
                if (!IAP.RedeemReceipt(receipt))
                    throw new OperationError((short)CustomErrorCode.BuyResourcesFailed, "the purchase of " + package + " is not paid");
                PendingPurchases.Remove(package);
                Funds funds = ResourcesHelper.GetPackageFunds(package);
                AccountFunds = AccountFunds + funds;
                var items = new List<Dictionary<byte, object>>();
                if (funds.Gold > 0) items.Add(FundsItem(-3000, funds.Gold));
                if (funds.Crystal > 0) items.Add(FundsItem(-4000, funds.Crystal));
                Dictionary<byte, object> answer = FundsChange(new Funds(0, 0, 0), funds);
                answer[(byte)CustomParameterCode.ListOfItem] = items;
                return answer;
            });

            Register((byte)CustomOperationCode.HeroesForParty, p =>
            {
                bool randomOnly = Convert.ToBoolean(p[(byte)CustomParameterCode.RandomOnly]);
                var friends = new List<Dictionary<byte, object>>();
                var top = new List<Dictionary<byte, object>>();
                foreach (OtherPlayer player in OtherPlayers.OrderByDescending(o => o.Exp))
                {
                    Dictionary<byte, object> relation = RelationRows.Find(r => Convert.ToInt64(r[(byte)ParameterCode.AccountId]) == player.UserId);
                    byte type = relation != null ? Convert.ToByte(relation[(byte)ParameterCode.RelationType]) : (byte)RelationType.None;
                    bool friend = type == (byte)RelationType.Friend || type == (byte)RelationType.FbFriend;
                    if (friend && !randomOnly) friends.Add(HeroRow(player));
                    else top.Add(HeroRow(player));
                }
                return new Dictionary<byte, object> { { (byte)CustomParameterCode.FriendsHeroes, friends }, { (byte)CustomParameterCode.TopHeroes, top } };
            });

            Register((byte)CustomOperationCode.BuyHeroForParty, p =>
            {
                long oldHeroId = Convert.ToInt64(p[(byte)CustomParameterCode.HeroId]);
                long newHeroId = Convert.ToInt64(p[(byte)CustomParameterCode.NewHeroId]);
                var price = new Funds(Convert.ToInt32(p[(byte)CustomParameterCode.Gold]), Convert.ToInt32(p[(byte)CustomParameterCode.Crystal]), 0);
                // the party's own heroes (other than the leader) come back for free
                bool own = newHeroId != AccountLeaderId && AccountHeroes.Exists(h => h.Id == newHeroId);
                if (!own && OtherPlayers.All(o => o.HeroId != newHeroId))
                    throw new OperationError((short)CustomErrorCode.BuyHeroForPartyFailed, "no hero " + newHeroId + " in the tavern");
                if (price.Gold < 0 || price.Crystal < 0)
                    throw new OperationError((short)CustomErrorCode.BuyHeroForPartyFailed, "wrong price");
                if (own) price = new Funds(0, 0, 0);
                Pay(price, (short)CustomErrorCode.BuyHeroForPartyFailed);
                long place;
                if (!HiredInPlaceOf.TryGetValue(oldHeroId, out place)) place = oldHeroId;
                HiredHeroes.Remove(oldHeroId);
                HiredInPlaceOf.Remove(oldHeroId);
                if (!own) { HiredHeroes.Add(newHeroId); HiredInPlaceOf[newHeroId] = place; }
                return FundsChange(price, new Funds(0, 0, 0));
            });

            Register((byte)CustomOperationCode.UpgradeSkill, p =>
            {
                byte skill = Convert.ToByte(p[(byte)CustomParameterCode.SkillNumber]);
                if (skill > 2)
                    throw new OperationError((short)CustomErrorCode.OperationInvalid, "no ability " + skill);
                ServerHero hero = AccountHero(AccountHeroType);
                long digit = SkillDigit(skill);
                byte level = (byte)(hero.Skills / digit % 100);
                if (level >= 99)
                    throw new OperationError((short)CustomErrorCode.OperationDenied, "the ability is at its last level");
                Funds price = AbilityHelper.GetFunds(level, (AbilityType)skill);
                Pay(price, (short)CustomErrorCode.OperationDenied);
                hero.Skills += digit;
                return FundsChange(price, new Funds(0, 0, 0));
            });

            Register((byte)CustomOperationCode.FyberTransaction, p =>
            {
                throw new OperationError((short)CustomErrorCode.FyberTransactionFailed, "no video was watched to the end");
            });
            return true;
        }

        // A chest bought in a shop (BuyItem) opens at once: the buyer gets one of the items its chest row holds (ChestGRSI).
        static readonly Random chestRandom = new Random();
        static int? ChestLoot(BaseItemRow chest)
        {
            if (chest.Slot != SlotType.GearChest && chest.Slot != SlotType.GemChest) return null;
            int[] loot = ItemHelper.GetStorageItem((ChestItemType)Enum.Parse(typeof(ChestItemType), ((BaseItemType)(short)chest.Id).ToString())).Items;
            return loot[chestRandom.Next(loot.Length)];
        }

        static Dictionary<byte, object> FundsItem(int typeId, int count)
        {
            return new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.ItemId, lastItemId++ },
                { (byte)ParameterCode.ItemId, typeId },
                { (byte)ParameterCode.ItemSlot, (byte)0 },
                { (byte)ParameterCode.ItemLevelOrCount, count }
            };
        }
    }
}
