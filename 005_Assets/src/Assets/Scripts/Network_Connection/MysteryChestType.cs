public enum MysteryChestType
{
    Crystal,
    Gold,
    Legendary
}
