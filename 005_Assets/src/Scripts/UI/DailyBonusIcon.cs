/*
 * Draws one day cell of the daily bonus calendar: its day caption, reward sprite and count, and a
 * past, current or future look. SetIconType starts a looping border pulse for the current day and
 * keeps the tween, so that SetCheckedAnimated can stop it after the reward is claimed.
 */
using UnityEngine;
using Epic.Data.Common.QuestModel;
using Common;

public class DailyBonusIcon : MonoBehaviour
{
    public UILabel dayLabel;
    public UILabel countLabel;

    public UISprite shadowSprite;
    public UISprite checkMarkSprite;
    public UISprite border;
    public UISprite icon;
    public UISprite labelShadow;

    public enum IconType
    {
        PastDay,
        CurrentDay,
        NextDay
    }

    private UITweener borderTween;

    public void SetDay(bool active, int day)
    {
        if (active)
        {
            // The active day's caption is wrapped in a different NGUI color tag from the other
            // days, and the trailing [-] ends the color.
            dayLabel.text = "[E4E4e4]" + Language.GetFormatted("Screens:DailyBonus.Day", day) + "[-]";
        }
        else
        {
            dayLabel.text = "[FBBC47]" + Language.GetFormatted("Screens:DailyBonus.Day", day) + "[-]";
        }
    }

    public void SetReward(QuestRewardItem reward)
    {
        icon.spriteName = reward.SpriteName();
        icon.MakePixelPerfect();
        // Item rewards show only their sprite; other rewards also show their amount with a shadow
        // behind it.
        if (reward.type != QuestRewardType.Item)
        {
            countLabel.enabled = true;
            labelShadow.enabled = true;
            countLabel.text = reward.data.ToString();
        }
        else
        {
            countLabel.enabled = false;
            labelShadow.enabled = false;
        }
    }

    public void SetIconType(IconType type)
    {
        switch (type)
        {
            case IconType.PastDay:
                shadowSprite.gameObject.SetActive(true);
                checkMarkSprite.gameObject.SetActive(true);
                border.gameObject.SetActive(false);
                break;
            case IconType.NextDay:
                shadowSprite.gameObject.SetActive(false);
                checkMarkSprite.gameObject.SetActive(false);
                border.gameObject.SetActive(false);
                break;
            case IconType.CurrentDay:
                shadowSprite.gameObject.SetActive(false);
                checkMarkSprite.gameObject.SetActive(false);
                border.gameObject.SetActive(true);
                // Starts fully transparent and tweens alpha to 1 over 0.5 seconds; PingPong keeps
                // it fading back and forth until it is stopped.
                border.alpha = 0;
                borderTween = TweenAlpha.Begin(border.gameObject, 0.5f, 1);
                borderTween.style = UITweener.Style.PingPong;
                break;
        }
    }

    public void SetCheckedAnimated()
    {
        float animatoinLength = 0.5f;

        // Each overlay fades in only when it is not yet visible, so on a day already drawn as past
        // nothing changes here.
        if (!shadowSprite.gameObject.activeSelf)
        {
            shadowSprite.gameObject.SetActive(true);
            shadowSprite.alpha = 0;
            TweenAlpha.Begin(shadowSprite.gameObject, animatoinLength, 1);
        }

        if (!checkMarkSprite.gameObject.activeSelf)
        {
            checkMarkSprite.gameObject.SetActive(true);
            checkMarkSprite.alpha = 0;
            TweenAlpha.Begin(checkMarkSprite.gameObject, animatoinLength, 1);
        }

        // Only current-day icons have a tween; stopping it leaves the border fully opaque instead
        // of mid-fade.
        if (borderTween != null)
        {
            borderTween.enabled = false;
            border.alpha = 1;
        }
    }
}
