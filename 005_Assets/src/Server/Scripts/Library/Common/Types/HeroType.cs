/*
 * Fer, Andh, Gur and RingHero alias 0, 1, 2 and 4; None is 255, so zero means AxeMan.
 */
namespace Common.Types
{
    public enum HeroType : byte
    {
        AxeMan = 0,
        SwordsMan = 1,
        Archer = 2,
        Mage = 3,
        Any = 4,
        Pandaren = 5,
        Duelist = 6,
        Engineer = 7,
        Fer = AxeMan,
        Andh = SwordsMan,
        Gur = Archer,
        RingHero = Any,
        None = 255
    }
}
