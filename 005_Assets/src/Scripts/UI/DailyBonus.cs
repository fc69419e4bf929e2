/*
 * Shows the daily bonus calendar and claims today's reward from the server. Start lays out one
 * icon per reward from AccountState.dailyBonusQuest. ClaimReward plays a sound and sends the
 * complete-quest request, and OnQuestCompleteHandler then marks the day, stores the returned items
 * and records statistics. After the claim, the next tap goes to ClosePopup. The quest's Day is a
 * zero-based index into the reward array and is shown to the player as Day + 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Types;
using Epic.Data.Common.QuestModel;
using Common;

public class DailyBonus : MonoBehaviour
{
    public GameObject dailyItemPrefab;
    public GameObject container;

    public List<DailyBonusIcon> icons;

    public UILabel buttonLabel;

    protected virtual void OnEnable()
    {
        // Turns off escape-key closing for popups whenever this popup is enabled.
        InputManager.PopupAllowEscape = false;
    }

    private void OnDisconnectedFromPhoton()
    {
    }

    // Use this for initialization
    void Start()
    {
        int currentDay = AccountState.dailyBonusQuest.Day;
        var rewards = AccountState.dailyBonusQuest.GetRewardDaily;
        // Icons already in the inspector list are reused in order, and only rewards beyond them
        // get a new prefab instance; e.g. 5 listed icons and 7 rewards add 2.
        for (int i = 0; i < rewards.Length; i++)
        {
            DailyBonusIcon currentIcon;
            if (icons.Count < i + 1)
            {
                currentIcon = AddItem();
            }
            else
            {
                currentIcon = icons[i];
            }

            currentIcon.SetReward(rewards[i]);
            currentIcon.SetDay(i == currentDay, i + 1);

            // Days before the current index show as claimed, the current one pulses, and later
            // ones stay plain.
            if (i < currentDay)
            {
                currentIcon.SetIconType(DailyBonusIcon.IconType.PastDay);
            }
            else if (i == currentDay)
            {
                currentIcon.SetIconType(DailyBonusIcon.IconType.CurrentDay);
            }
            else
            {
                currentIcon.SetIconType(DailyBonusIcon.IconType.NextDay);
            }
        }

        buttonLabel.text = Language.Get("Screens:DailyBonus.BuyButton");
    }

    public DailyBonusIcon AddItem()
    {
        GameObject itemObj = NGUITools.AddChild(container, dailyItemPrefab);
        DailyBonusIcon currentIcon = itemObj.GetComponent<DailyBonusIcon>();
        icons.Add(currentIcon);
        return currentIcon;
    }

    public void ClaimReward()
    {
        // Once today's bonus is claimed, the same button acts as close, and that close may forward
        // to active promotions instead.
        if (!AccountState.isDailyBonusAvailable)
        {
            ClosePopup();
            return;
        }
        
        if (EffectsManager.instance != null)
        {
            // Picks the sound by today's reward type; types without their own sound fall back to
            // the gold sound.
            var reward = AccountState.dailyBonusQuest.GetRewardDaily[AccountState.dailyBonusQuest.Day];
            switch (reward.type)
            {
                case QuestRewardType.Crystal:
                    EffectsManager.instance.PlaySFX("CrystalBonusSFX");
                    break;
                case QuestRewardType.Gold:
                    EffectsManager.instance.PlaySFX("GoldBonusSFX");
                    break;
                case QuestRewardType.Item:
                    EffectsManager.instance.PlaySFX("ScrollInSFX");
                    break;
                default:
                    EffectsManager.instance.PlaySFX("GoldBonusSFX");
                    break;
            }
        }

        AlertManager.ShowLoadingAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
                         "Complete quest {0}, type {1}, reward {2}.", AccountState.dailyBonusQuest.Id,
                         AccountState.dailyBonusQuest.Type.ToString(), AccountState.dailyBonusQuest.GetRewardStr());
        // The loading alert stays up until one of the two callbacks hides it.
        CustomNetwork.Operations.CompleteQuestOp.SendRequest(OnQuestCompleteHandler,
                                                             new Common.Operations.RequestAndResponse.
                                                                 CompleteQuestRequest(
                                                                     AccountState.dailyBonusQuest.Id),
                                                             OnQuestCompleteFail);
    }

    private void OnQuestCompleteFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
                         "Failed to complete daily bonus quest. Code: {0}", returnCode);
        AlertManager.ShowAlertLang("Screens:Quests.CompleteFailed");
    }

    private void OnQuestCompleteHandler(Common.Operations.RequestAndResponse.CompleteQuestResponse response)
    {
        AlertManager.HideAlert();
        int curDay = AccountState.dailyBonusQuest.Day;
        QuestRewardItem[] rewards = AccountState.dailyBonusQuest.GetRewardDaily;

        // Funds stay all zero when the day index falls outside the reward list. Otherwise only the
        // slot matching the reward type gets its data: the first when the type's numeric value is
        // 0, the second for Crystal, the third for Teeth; e.g. a Crystal reward of 50 gives
        // Funds(0, 50, 0).
        Funds bonusFunds = new Funds(0, 0, 0);
        if (rewards.Length > curDay)
        {
            QuestRewardItem currentReward = rewards[curDay];
            bonusFunds = new Funds((int)currentReward.type == 0? currentReward.data:0, currentReward.type == QuestRewardType.Crystal? currentReward.data : 0, currentReward.type == QuestRewardType.Teeth ? currentReward.data : 0);
        }
        icons[curDay].SetCheckedAnimated();

        var items = ItemResponseData.DeserializeToGameItems(response.Items);
        AccountState.AddGeneratedItems(items);
        // Clearing the flag makes the next button press go through ClosePopup, and the main UI's
        // promotion button is refreshed to match.
        AccountState.isDailyBonusAvailable = false;
        UIManager.TheMainUI.UpdatePromotionButton();

        Statistics.AddBonusFundsReceiveEvent(BonusType.Daily, curDay + 1, bonusFunds);
        Statistics.AddFlurryFundsEvent("FundsReceive", bonusFunds, new object[] { "RewardSource", RewardSource.DailyBonus, "DayNumber", curDay + 1 });

        buttonLabel.text = Language.Get("General.OK");
    }

    private void ClosePopup()
    {
        // A free gift takes priority over a timed promotion as the pack the promotions popup opens
        // with; with neither available, the popup just closes.
        if (PromotionManager.IsFreeGiftAvailable() || PromotionManager.IsPromotionAvailable())
        {
            if (PromotionManager.IsFreeGiftAvailable())
                UIActivePromotions.packForStart = PromotionManager.GetGiftPack();
            else
                UIActivePromotions.packForStart = PromotionManager.GetMinTimePack();

            PopUpController.OpenPopUp(Popups.ActivePromotions);
        }
        else
        {
            PopUpController.ClosePopUp();
        }
    }
}
