/*
 * Maps a hero type to a relative folder prefix ending in a slash, used to locate inventory item
 * assets; wings use one folder whatever the hero type.
 */
using Common.Types;
using UnityEngine;

public class InvItemHelper
{
    public static string WingsFolder()
    {
        return "Wings/";
    }
    
    public static string WeaponFolderByHeroType(HeroType type)
    {
        switch (type)
        {
            case HeroType.Archer:
                return "Bows/";
            case HeroType.AxeMan:
                return "Axes/";
            case HeroType.SwordsMan:
                return "Swords/";
            case HeroType.Mage:
                return "Staffs/";
            case HeroType.Duelist:
                return "Daggers/";
            case HeroType.Engineer:
                return "Guns/";
            case HeroType.Pandaren:
                return "Poles/";
        }
        // Any hero type not listed above falls through to an empty prefix.
        return string.Empty;
    }
    
    public static string ArmorFolderByHeroType(HeroType type)
    {
        switch (type)
        {
            case HeroType.Archer:
                return "Archer/";
            case HeroType.AxeMan:
                return "AxeMan/";
            case HeroType.SwordsMan:
                return "SwordsMan/";
            case HeroType.Mage:
                return "Wizard/";
        }
        // Only four hero types have an armor folder; Duelist, Engineer, Pandaren and any other
        // type get an empty prefix here, unlike the weapon lookup.
        return string.Empty;
    }
}
