/// <summary>
/// Kinds of loot, with implicit values 0 to 6 following declaration order.
/// </summary>
public enum LootType
{
    Gold,
    HealthCrystal,
    ManaCrystal,
    Bag,
    Crystals,
    goldXN,
    SilverBag
}
