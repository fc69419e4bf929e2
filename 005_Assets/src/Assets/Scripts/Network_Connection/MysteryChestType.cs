/// <summary>
/// Mystery chest kinds numbered 0 to 4 in declaration order, with Crystal first.
/// </summary>
public enum MysteryChestType
{
    Crystal,
    Gold,
    Legendary,
    Gear,
    Regear
}
