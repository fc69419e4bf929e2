// Stand-in for the game server's inventory topic: the items of the account's heroes (each item: its own id, base
// item, equipped slot and level-or-count, owned by one hero) and the operations UpdateInventory 190 (what is
// equipped where), ExtendItem 196 (craft: a gem raises an item's craft level, at the game's price and success
// chance), SellItem 197 (the item goes, its sell price is paid) and BuyItem 198 (the price is taken, the item is the
// current hero's; a potion adds to the account's potions); each answer carries the change of the account's funds (ChangePropertiesDTO). Prices come from the game's item table (Resources/InvDatabase) and its price rules (ItemHelper,
// CraftHelper). The account (Account.cs) sends HeroItemRows(hero) with each hero.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Common.Helpers;
using Common.Operations;
using Common.Types;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        static readonly bool inventoryHandlers = RegisterInventoryHandlers();

        public class ServerItem
        {
            public long Id;
            public int TypeId;
            public byte Slot;
            public int Level;
            public HeroType Hero;

            public Dictionary<byte, object> ToRow()
            {
                return new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.ItemId, Id },
                    { (byte)ParameterCode.ItemId, TypeId },
                    { (byte)ParameterCode.ItemSlot, Slot },
                    { (byte)ParameterCode.ItemLevelOrCount, Level }
                };
            }
        }

        public class BaseItemRow
        {
            public int Id;
            public SlotType Slot;
            public HeroType Type;
            public QualityType Quality;
            public Funds Price;
            public int DefaultItemOrCount;

            public bool Craftable { get { return Slot == SlotType.Armor || Slot == SlotType.Weapon; } }
        }

        // made on first use: other topics' field initializers may add items before this file's would run
        static long lastItemId;
        static List<ServerItem> items;
        public static List<ServerItem> Items { get { return items ?? (items = new List<ServerItem>()); } }
        static Dictionary<int, BaseItemRow> baseItems;

        // The game's item table: the same rows the client's item database reads
        public static Dictionary<int, BaseItemRow> BaseItems
        {
            get
            {
                if (baseItems == null)
                {
                    baseItems = new Dictionary<int, BaseItemRow>();
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", "InvDatabase.txt");
                    string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                    for (int i = 1; i < lines.Length; i++)
                    {
                        if (lines[i].Length == 0 || lines[i].StartsWith("#")) continue;
                        string[] f = lines[i].Split('\t');
                        var row = new BaseItemRow
                        {
                            Id = int.Parse(f[0], CultureInfo.InvariantCulture),
                            Slot = (SlotType)Enum.Parse(typeof(SlotType), f[2]),
                            Type = (HeroType)Enum.Parse(typeof(HeroType), f[3]),
                            Quality = (QualityType)Enum.Parse(typeof(QualityType), f[4]),
                            Price = new Funds(int.Parse(f[6]), int.Parse(f[7]), int.Parse(f[8])),
                            DefaultItemOrCount = int.Parse(f[9], CultureInfo.InvariantCulture)
                        };
                        baseItems[row.Id] = row;
                    }
                }
                return baseItems;
            }
        }

        static BaseItemRow BaseItem(int typeId)
        {
            BaseItemRow row;
            if (!BaseItems.TryGetValue(typeId, out row))
                throw new OperationError((short)CustomErrorCode.OperationInvalid, "no base item " + typeId);
            return row;
        }

        public static ServerItem AddItem(HeroType hero, int typeId, EquippedSlotType slot = EquippedSlotType.None)
        {
            var item = new ServerItem { Id = 1000 + ++lastItemId, TypeId = typeId, Slot = (byte)slot, Level = BaseItem(typeId).DefaultItemOrCount, Hero = hero };
            Items.Add(item);
            return item;
        }

        // The items of a hero as the client reads them (ItemResponseData)
        public static List<Dictionary<byte, object>> HeroItemRows(HeroType hero)
        {
            EnsureStartItems();
            var rows = new List<Dictionary<byte, object>>();
            foreach (ServerItem item in Items)
                if (item.Hero == hero) rows.Add(item.ToRow());
            return rows;
        }

        // A new account's heroes hold their first weapon and armor (as HeroData.CreateNewHero), and a few items
        static bool startItems;
        static void EnsureStartItems()
        {
            if (startItems) return;
            startItems = true;
            var firstGem = new Dictionary<HeroType, BaseItemType>
            {
                { HeroType.SwordsMan, BaseItemType.GemSwordsMan1 }, { HeroType.AxeMan, BaseItemType.GemAxeMan1 },
                { HeroType.Archer, BaseItemType.GemArcher1 }, { HeroType.Mage, BaseItemType.GemWizard1 }
            };
            foreach (HeroType hero in new[] { HeroType.SwordsMan, HeroType.Archer, HeroType.AxeMan, HeroType.Mage })
            {
                AddItem(hero, HeroData.DefaultWeapon(hero), EquippedSlotType.Weapon);
                AddItem(hero, HeroData.DefaultArmor(hero), EquippedSlotType.Armor);
                AddItem(hero, (int)BaseItemType.OnlyDamage1);        // Signet of Power ring
                AddItem(hero, 129);                                  // Ring of Stoneskin
                AddItem(hero, (int)BaseItemType.AntiMobOgreScroll);
                AddItem(hero, (int)BaseItemType.DefenseX10);        // the village tutorial's scroll (the client hides it until the tutorial's purchase)
                AddItem(hero, (int)firstGem[hero]);
                AddItem(hero, (int)firstGem[hero]);
                AddItem(hero, (int)BaseItemType.GemTutorial);
            }
        }

        static ServerItem FindItem(long id)
        {
            EnsureStartItems();
            ServerItem item = Items.Find(i => i.Id == id);
            if (item == null)
                throw new OperationError((short)CustomErrorCode.OperationInvalid, "no item " + id);
            return item;
        }

        static void Pay(Funds price, short errorCode)
        {
            Funds own = AccountFunds;
            if (own.Gold < price.Gold || own.Crystal < price.Crystal || own.Teeth < price.Teeth)
                throw new OperationError(errorCode, "not enough funds");
            AccountFunds = own - price;
        }

        static readonly Funds NoFunds = new Funds(0, 0, 0);

        static bool RegisterInventoryHandlers()
        {
            // a new account holds only its start items
            Resetting += () => { Items.Clear(); lastItemId = 0; startItems = false; };
            Register((byte)CustomOperationCode.UpdateInventory, p =>
            {
                HeroType hero = (HeroType)Convert.ToByte(p[(byte)CustomParameterCode.HeroType]);
                foreach (object o in (IEnumerable)p[(byte)CustomParameterCode.Inventory])
                {
                    IDictionary table = (IDictionary)o;
                    ServerItem item = FindItem(Convert.ToInt64(table[(byte)CustomParameterCode.ItemId]));
                    if (item.Hero != hero)
                        throw new OperationError((short)CustomErrorCode.UpdateInventoryFailed, "item " + item.Id + " is not the hero's");
                    item.Slot = Convert.ToByte(table[(byte)ParameterCode.ItemSlot]);
                }
                return new Dictionary<byte, object>();
            });
            Register((byte)CustomOperationCode.SellItem, p =>
            {
                ServerItem item = FindItem(Convert.ToInt64(p[(byte)CustomParameterCode.ItemId]));
                BaseItemRow baseItem = BaseItem(item.TypeId);
                Items.Remove(item);
                Funds got = ItemHelper.SellFunds(baseItem.Price, item.Level, baseItem.Quality, baseItem.Craftable);
                AccountFunds = AccountFunds + got;
                Dictionary<byte, object> answer = FundsChange(NoFunds, got);
                answer[(byte)CustomParameterCode.ItemId] = item.Id;
                return answer;
            });
            Register((byte)CustomOperationCode.BuyItem, p =>
            {
                EnsureStartItems();
                BaseItemRow baseItem = BaseItem(Convert.ToInt32(p[(byte)CustomParameterCode.BaseItemId]));
                Funds price = ItemHelper.BuyPrice(baseItem.Price, baseItem.DefaultItemOrCount, baseItem.Id, baseItem.Slot, baseItem.Quality);
                Pay(price, (short)CustomErrorCode.BuyItemFailed);
                ServerItem item = AddItem(AccountHeroType, ChestLoot(baseItem) ?? baseItem.Id);
                if (item.TypeId == 22 || item.TypeId == 23)   // potions are the account's count, not items (the client's AccountState.AddGeneratedItems)
                {
                    Items.Remove(item);
                    if (item.TypeId == 22) AccountHealthPotions += item.Level; else AccountManaPotions += item.Level;
                }
                Dictionary<byte, object> answer = FundsChange(price, NoFunds);
                answer[(byte)CustomParameterCode.ListOfItem] = new List<Dictionary<byte, object>> { item.ToRow() };
                return answer;
            });
            Register((byte)CustomOperationCode.ExtendItem, p =>
            {
                ServerItem item = FindItem(Convert.ToInt64(p[(byte)CustomParameterCode.ItemId]));
                ServerItem gem = FindItem(Convert.ToInt64(p[(byte)CustomParameterCode.ExtendItemId]));
                BaseItemRow baseItem = BaseItem(item.TypeId);
                BaseItemType gemType = (BaseItemType)(short)gem.TypeId;
                if (!baseItem.Craftable || CraftHelper.GetGemParams(gemType) == null || !CraftHelper.CanCraft(item.Level, gemType, item.Hero))
                    throw new OperationError((short)CustomErrorCode.ItemExtendFailed, "item " + item.Id + " can not be crafted with " + gemType);
                Funds price = CraftHelper.GetFunds(gemType, baseItem.Price);
                Pay(price, (short)CustomErrorCode.ItemExtendFailed);
                Items.Remove(gem);
                int level = item.Level;
                // a failed upgrade costs its price and the gem as well
                if (!CraftHelper.CraftLevel(gemType, ref level))
                    throw new OperationError((short)CustomErrorCode.OkSecond, "craft failed, the gem is gone", FundsChange(price, NoFunds));
                item.Level = level;
                return FundsChange(price, NoFunds);
            });
            return true;
        }
    }
}
