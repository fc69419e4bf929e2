/*
 * Local quest that asks the player to buy one of a list of items. It describes the first item in
 * its objective and icon, checks bought items against the list, and routes to a trader chosen by
 * the first item's slot.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using System.Collections.Generic;

    using global::Common.Types;

    using Obravel.ByteParser;
    using Obravel.ByteParser.DataTypes;

    using Obravel.Logger;

    using UnityEngine;

    public class PurchaseQuestModel : LocalQuest
    {
        protected InvGameItem cachedItem;

        public PurchaseQuestModel() : base()
        {
        }

        protected InvGameItem Item
        {
            get
            {
                // Returns cachedItem when it is set. Otherwise it builds a new item from the first
                // id on every read, so ItemIds must hold at least one id.
                return this.cachedItem ?? new InvGameItem(this.ItemIds[0]);
            }
        }

        public int[] ItemIds
        {
            get
            {
                // The full list of acceptable item ids, stored as one IntArray in slot 0.
                return this.GetDataIntArray(0);
            }
        }

        public override QuestType Type
        {
            get
            {
                return QuestType.PurchaseQuest;
            }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            var desc = new List<BaseDataType>();
            desc.Add(BaseLibrary.IntArray);
            return desc;
        }

        public override string Objective
        {
            get
            {
                // The item name, trader name and location title are each wrapped in NGUI color
                // tags so they show in white.
                var to = this.GetDestinationInternal().npc;
                return Language.GetFormatted("Quests:PurchaseQuest.Objective", string.Format("[ffffff]{0}[-]", this.Item.name), string.Format("[ffffff]{0}[-]", to.Name()), string.Format("[ffffff]{0}[-]", to.Location().ToString().GetTitle()));
            }
        }

        public override VisualObjective VisualObjective
        {
            get
            {
                // Loads the weapon atlas on every read. The objective shows the first item's icon
                // with one empty text slot.
                return new VisualObjective
                    {
                        atlas = Resources.Load("WeaponAtlas", typeof(UIAtlas)) as UIAtlas,
                        spriteNames = new[] { this.Item.baseItem.iconName },
                        spriteText = new string[1]
                    };
            }
        }

        /// <summary>
        /// Linear search. Any id in the list counts, not just the first.
        /// </summary>
        public bool AcceptsItem(int itemId)
        {
            foreach (var id in this.ItemIds)
            {
                if (itemId == id)
                {
                    return true;
                }
            }

            return false;
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            // Weapons and armor go to the weapon trader. Rings and scrolls go to a scroll trader,
            // and wings go to the griffon. Any other slot is logged and routed to the Mage.
            switch (this.Item.baseItem.slot)
            {
                case SlotType.Weapon:
                case SlotType.Armor:
                    return new RoutingDestination(NpcType.WeaponTrader);
                case SlotType.Ring:
                case SlotType.Scroll:
                    // Item id 139 is sent to the castle scroll trader. Every other ring or scroll
                    // goes to the regular scroll trader.
                    if (this.ItemIds[0] == 139)
                    {
                        return new RoutingDestination(NpcType.CastleScrollTrader);
                    }
                    else
                    {
                        return new RoutingDestination(NpcType.ScrollTrader);
                    }

                case SlotType.Wings:
                    return new RoutingDestination(NpcType.Griffon);
                default:
                    Logger.WriteInfo(
                        LevelType.ERROR, LogOperation.NONE, "Failed to route purchase quest for item: {0}.", this.ItemIds[0]);
                    return new RoutingDestination(NpcType.Mage);
            }
        }
    }
}
