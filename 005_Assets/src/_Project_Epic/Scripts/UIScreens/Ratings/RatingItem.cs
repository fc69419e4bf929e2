/*
 * Fills one ranking row with the rank, a name cut to fit the row and a localised stat line. The
 * row's buttons open the player's profile or a message window.
 */
using UnityEngine;
using Common.Types;
using Common;

public class RatingItem : MonoBehaviour
{
    public UISprite background;
    public UILabel numberLabel;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public EmoticonsLabel statsLabel;
    public GameObject messageButton;

    RatingResponseData ratingData;


    public void SetRatingData(RatingResponseData ratingData, int number)
    {
        
        this.ratingData = ratingData;
        

        numberLabel.text = number + ".";

        // The player's own row gets a localised suffix and no message button.
        bool isYourself = ratingData.UserId == AccountState.UserInfo.Id;

        string name = isYourself ? string.Format("{0} ({1})", ratingData.PartyName, Language.Get("Events.Details.Standing.Item.Self", "Screens")) : ratingData.PartyName;

        // The name may take 65% of the background's scaled width; with relativeSize.x 1 and a
        // scale of 400, that is 260.
        int maxWidth = (int)(background.relativeSize.x * background.cachedTransform.localScale.x * 0.65f);
        int charCount = nameLabel.font.CalculateCharCount(name, maxWidth, nameLabel.cachedTransform.localScale.x, true, nameLabel.symbolStyle);

        // On overflow the name keeps charCount - 1 characters plus two dots: a 20-character name
        // with charCount 12 becomes 11 characters plus "..".
        if (charCount < name.Length)
        {
            name = name.Substring(0, charCount - 1) + "..";
        }

        nameLabel.text = name;

        messageButton.SetActive(!isYourself);

        // The title and value keys come from the rating type's name. The title is a format string
        // whose {0} receives the value wrapped in a colour tag. Four types replace the localised
        // value with a one-character prefix followed by the raw number.
        string localisationPath = "Screens:Ratings.Item." + (RatingType)ratingData.RatingType;
        string title = Language.Get(localisationPath + ".Title");
        string value = Language.GetFormatted(localisationPath + ".Value", ratingData.Value);

        switch ((RatingType)ratingData.RatingType)
        {
            case RatingType.CrystalMiners:
                value = "€" + ratingData.Value;
                break;
            case RatingType.TeethMiners:
                value = "±" + ratingData.Value;
                break;
            case RatingType.Reputations:
                value = "Ω" + ratingData.Value;
                break;
            case RatingType.Tower:
                value = "∞" + ratingData.Value;
                break;
        }

        statsLabel.text = string.Format(title, "[fbbc47]" + value + "[-]");
    }

    void ProfileButtonClick()
    {
        UIManager.Instance.ShowProfile(new object[] { ratingData.UserId });
    }

    void MailButtonClick()
    {
        UIManager.Instance.ShowPrivateMessageWindow(ratingData.UserId, ratingData.PartyName);
    }
}
