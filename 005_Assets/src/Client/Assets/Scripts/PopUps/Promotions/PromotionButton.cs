/*
 * Drives a promotion button that refreshes when the hero is initialized, the player levels up or
 * the active-promotions popup closes, and shows one of three labels. A daily bonus outranks a free
 * gift, which outranks a timed promotion whose countdown ticks every second toward the earliest
 * promotion end time. While the button is active, promotion data is polled again every 60 seconds.
 * When the countdown runs out, all timers are cancelled and set up again. Clicking opens the popup
 * that follows the same priority.
 */
using Common.Types;
using UnityEngine;
using Obravel.Logger;
using Common.Helpers;
using Epic.Data.Common.QuestModel;
using Epic.Data.Common;
using Epic.Data.Common.TutorialModel;
using Common;

public class PromotionButton : MonoBehaviour
{
    public UILabel timeLabel;
    public UILabel freeLabel;
    public UILabel bonusLabel;
    /// <summary>
    /// Earliest end time among active promotions, in the same units as CustomDate.Now; it keeps its
    /// previous value if no promotion is returned.
    /// </summary>
    int minEndPromoTime = 0;

    void Awake(){
        InfoGameManager.onHeroInitialized += OnHeroInitialized;
        DelegateNotificationCenter.DefaultCenter.AddObserver(new DelegateCallback(OnLevelUp), DelegateNotificationCenter.NotificationID.OnLevelUp);
        UIActivePromotions.onClose += CheckButton;
    }

    void OnDestroy()
    {
        UIActivePromotions.onClose -= CheckButton;
        InfoGameManager.onHeroInitialized -= OnHeroInitialized;
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(
                    DelegateNotificationCenter.NotificationID.OnLevelUp, new DelegateCallback(OnLevelUp));
    }

    void OnHeroInitialized(BaseUnit heroUnit){
        CheckButton();
    }

    void OnLevelUp(NotificationCenter.Notification notification = null){
        CheckButton();
    }

    /// <summary>
    /// Outside home or castle the whole parent object is hidden, not just this component.
    /// </summary>
    void CheckButton(){
        if(AccountState.isHomeOrCastle){
            UpdatePromotions();
        }
        else{
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void UpdatePromotions()
    {
        // The main UI may switch this object on or off, so activeSelf is read only after this
        // call.
        UIManager.TheMainUI.UpdatePromotionButton();
        if (gameObject.activeSelf == true)
        {
            InvokeRepeating("CheckPromotions", 0f, 60f);
            if(AccountState.isDailyBonusAvailable){
                bonusLabel.gameObject.SetActive(true);
                freeLabel.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(false);
            }
            else if (PromotionManager.IsFreeGiftAvailable())
            {
                freeLabel.gameObject.SetActive(true);
                timeLabel.gameObject.SetActive(false);
                bonusLabel.gameObject.SetActive(false);
            }
            else if (PromotionManager.IsPromotionAvailable())
            {
                PromotionState promo = PromotionManager.ActivePromoWithMinEndTime();
                if(promo != null)
                {
                    minEndPromoTime = promo.EndPromotionTime;
                }
                timeLabel.gameObject.SetActive(true);
                freeLabel.gameObject.SetActive(false);
                bonusLabel.gameObject.SetActive(false);
                // Cancelling first keeps repeated refreshes from stacking several one-second
                // countdowns.
                CancelInvoke("TickTime");
                InvokeRepeating("TickTime", 0f, 1f);
            }
        }
        else
        {
            CancelInvoke("CheckPromotions");
            CancelInvoke("TickTime");
            freeLabel.gameObject.SetActive(false);
            timeLabel.gameObject.SetActive(false);
        }
    }

    void TickTime()
    {
        int time = minEndPromoTime - Obravel.Common.CustomDate.Now;
        // Splits the remaining seconds into hours, minutes and seconds; for example, 3725 gives 1,
        // 62 - 60 = 2 and 5, shown as 01:02:05.
        timeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time / 60 - time / 3600 * 60, time % 60);
        if (time <= 0)
        {
            // With no argument this stops every pending invoke on this component, including the
            // 60-second poll, which UpdatePromotions starts again if the button is still active.
            CancelInvoke();
            PromotionManager.UpdatePromotions();
            UpdatePromotions();
        }
    }

    void CheckPromotions()
    {
        PromotionManager.UpdatePromotions();
    }

    void OnClick(){
        if(AccountState.isDailyBonusAvailable){
            PopUpController.OpenPopUp(Popups.DailyBonus, false, "GUI", true);
        }
        else if(PromotionManager.IsPromotionAvailable() || PromotionManager.IsFreeGiftAvailable())
        {
            PopUpController.OpenPopUp(Popups.ActivePromotions, false, "GUI", true);
        }
    }
}
