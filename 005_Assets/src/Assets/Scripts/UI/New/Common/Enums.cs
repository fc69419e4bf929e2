/// <summary>
/// Tutorial scrolls numbered 2 to 13; no member has 0, so default matches none.
/// </summary>
public enum ScrollTutorials
{
    Fury = 2,
    Castle = 3,
    DarkKnightsRaid = 4,
    DragonRaid = 5,
    HowToWin = 6,
    HeroHire = 7,
    SkillUpgrade = 8,
    WeaponUpgrade = 9,
    MysteryBag = 10,
    DungeonDesert = 11,
    FirstMission = 12,
    HeroicMode = 13
}
