/*
 * Fills one row of an event standings table for one participant. The current user's row gets a
 * coloured background and a localized marker after the party name. The position-and-name text is
 * cut down to fit the row, and the level label is then placed just after it. The row also shows
 * the event value and the reward from GameEventHelper.Reward. The stored userId is what
 * ProfileButtonClick opens.
 */
using UnityEngine;
using Common.Types;
using Common.Helpers;
using Obravel.Logger;
using Obravel.Storage;
using static CustomNetwork;
using Obravel.ByteParser;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using Common;

public class EventStandingItem : MonoBehaviour
{
    private const float USER_DETAILS_X_GAP = 10f;

    public UISprite background;

    public UILabel userLabel;

    public UILabel userDetailsLabel;

    public UILabel valueLabel;

    public EmoticonsLabel rewardLabel;

    /// <summary>
    /// Set by SetData and read later when the profile button is clicked.
    /// </summary>
    private long userId;

    public void SetData(GameEventResponseData eventData, GameEventInfoResponseData eventUserData)
    {
        userId = eventUserData.UserId;
        bool isMe = userId == AccountState.UserInfo.Id;

        background.spriteName = isMe ? "items_color_bg" : "items_grey_bg";

        string username = isMe
            ? string.Format("{0} ({1})", eventUserData.PartyName, Language.Get("Events.Details.Standing.Item.Self", "Screens"))
            : eventUserData.PartyName;
        string text = string.Empty + eventUserData.Position + ". " + username;

        // The name text may use 65% of the scaled background width. For example, a relative width
        // of 1 at a scale of 400 allows 260 units.
        int userLabelMaxWidth = (int)(background.relativeSize.x * background.cachedTransform.localScale.x * 0.65f);
        int charCount = userLabel.font.CalculateCharCount(text, userLabelMaxWidth, userLabel.cachedTransform.localScale.x, true, userLabel.symbolStyle);
        // When the text is too long, charCount - 1 characters are kept and ".." is added. For
        // example, if only 10 of 14 characters fit, the label shows 9 characters plus "..".
        if (charCount < text.Length)
        {
            text = text.Substring(0, charCount - 1) + "..";
        }

        userLabel.text = text;
        userDetailsLabel.text = string.Format("({0} {1})", Language.Get("General.Level"), eventUserData.MaxLevel);

        Vector3 userDetailsPos = userDetailsLabel.transform.localPosition;
        // The rendered label size is relativeSize times the font size, so the details label starts
        // 10 units after the name's right edge.
        Vector2 userLabelSize = userLabel.relativeSize * userLabel.font.size;
        userDetailsPos.x = userLabel.transform.localPosition.x + userLabelSize.x + USER_DETAILS_X_GAP;
        userDetailsLabel.transform.localPosition = userDetailsPos;

        // Tower and SingleArena events show the value as a score, and every other type shows it as
        // a kill count. The number is wrapped in the [FBBC47]…[-] colour markup.
        valueLabel.text = (eventData.GameEventType == GameEventType.Tower  || eventData.GameEventType == GameEventType.SingleArena 
            ? Language.GetFormatted("Screens:Events.Details.Standing.Item.Score", "[FBBC47]" + eventUserData.EventValue + "[-]") 
                : Language.GetFormatted("Screens:Events.Details.Standing.Item.Killed", "[FBBC47]" + eventUserData.EventValue + "[-]"));

        // The reward depends on position, event type and event value, and comes back as funds plus
        // a separate soul amount.
        GameEventHelper.Reward(eventUserData.Position, eventData.GameEventType, eventUserData.EventValue, out Funds reward, out int soul);

        rewardLabel.text = Language.GetFormatted("Screens:Events.Details.Standing.Item.Reward", 
            "[FBBC47]" + reward.ToPriceStr() + ", Ω" + soul + "[-]");
    }

    private void ProfileButtonClick()
    {
        UIManager.Instance.ShowProfile(userId);
    }
}
