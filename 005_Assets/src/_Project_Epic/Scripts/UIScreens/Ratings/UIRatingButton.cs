/*
 * Menu button for one rating type: SetData shows its name and icon, and a click opens the rating
 * list screen with that type, which RatingListUIScreen reads as its first parameter.
 */
using UnityEngine;
using Common.Types;

public class UIRatingButton : MonoBehaviour
{
    public RatingType ratingType;

    public UILabel label;
    public UISprite icon;

    void OnClick()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.RatingList, ratingType);
    }

    public void SetData(RatingType type)
    {
        ratingType = type;
        label.text = EnumExtensions.Name(type);
        icon.spriteName = IconNameForType(type);
        icon.MakePixelPerfect();
    }

    /// <summary>
    /// Maps a type to a sprite name in the icon atlas. The names must match the atlas spelling,
    /// including case, and any unlisted type, such as GoldMiners, gets an empty name.
    /// </summary>
    string IconNameForType(RatingType type)
    {
        switch (type)
        {
            case RatingType.Reputations:
                return "leaders";
            case RatingType.MobKillers:
                return "mob_killers";
            case RatingType.BossKillers:
                return "boss_killers";
                case RatingType.RaidBossKillers:
                return "Slayers";
            case RatingType.DragonKillers:
                return "dragon_killers";
            case RatingType.NazgulKillers:
                return "nazgul_killers";
            case RatingType.CrystalMiners:
                return "crystal_miners";
            case RatingType.TeethMiners:
                return "Teeth_Miners";
            case RatingType.Tower:
                return "rating_survivors";
            case RatingType.DarkTowerRaid:
                return "rating_dark_tower";
            default:
                return string.Empty;
        }
    }
}
