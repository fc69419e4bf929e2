/*
 * Pairs a reward type with an int whose meaning depends on the type: an amount for currencies, or
 * an item id for Item rewards. SpriteName turns it into an icon name.
 */
namespace Epic.Data.Common.QuestModel
{
    /// <summary>Reward model.</summary>
    public struct QuestRewardItem
    {
        public QuestRewardType type;
        public int data;

        public QuestRewardItem(QuestRewardType type, int data)
        {
            this.type = type;
            this.data = data;
        }

        public override string ToString()
        {
            return string.Format("{0} = {1}", this.type, this.data);
        }

        /// <summary>
        /// Return sprite for quest reward.
        /// </summary>
        /// <returns>Sprite name.</returns>
        public string SpriteName()
        {
            // Fixed icon names for currencies, experience and potions. An Item reward looks up its
            // data as an item id and uses that item's icon, or an empty string if the database has
            // no such item. Unknown types also return an empty string.
            switch (this.type)
            {
                case QuestRewardType.Gold:
                    return "gold";
                case QuestRewardType.Crystal:
                    return "crystals";
                case QuestRewardType.Teeth:
                    return "dr_tooth";
                case QuestRewardType.Reputation:
                    return "glory";
                case QuestRewardType.Experience:
                    return "xp";
                case QuestRewardType.HealthPotion:
                    return "item_potion_05";
                case QuestRewardType.ManaPotion:
                    return "item_potion_03";
                case QuestRewardType.Item:
                    var item = InvDatabase.Instance.GetItem(this.data);
                    return item == null ? string.Empty : item.iconName;
                default:
                    return string.Empty;
            }
        }
    }
}
