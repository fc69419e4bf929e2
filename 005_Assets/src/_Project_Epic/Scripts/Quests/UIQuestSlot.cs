/*
 * Fills one row of the quest list from a BaseQuest and handles its buttons. SetQuest must run
 * first, because every click handler uses the stored quest and list. Tracking toggles the quest's
 * route through the QuestRouter singleton, and details are delegated to the owning QuestList.
 * Claiming goes through QuestHelper.GetReward, whose callback shows the rewards, adds them to
 * AccountState and drops the quest's route.
 */
using System;
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Pathfinding;
using UnityEngine;
using Common;

public class UIQuestSlot : MonoBehaviour
{
    public UILabel questName;
    public UILabel time;
    public UISprite npcFace;
    public UILabel buttonLabel;
    public UISprite buttonSprite;
    public GameObject trackedBorder;
    public GameObject trackButton;
    [SerializeField]
    GameObject _clampButton;
    [SerializeField]
    GameObject _detailsButton;

    QuestList questList;
    
    BaseQuest quest;


    public void SetQuest(BaseQuest quest, QuestList questList)
    {
        this.questList = questList;
        this.quest = quest;

        trackedBorder.SetActive(QuestRouter.IsRouted(quest));
        trackButton.SetActive(true);
        questName.text = quest.Name;

        // Status text is wrapped in NGUI colour tags, [rrggbb] to open and [-] to close; any other
        // status clears the label.
        switch (quest.Status)
        {
            case QuestStatus.Available:
                time.text = "[ff9d02]" + Language.Get("Screens:Quests.Item.Available") + "[-]";
                break;
            case QuestStatus.Accepted:
                time.text = "[f75047]" + Language.Get("Screens:Quests.Item.Accepted") + "[-]";
                break;
            case QuestStatus.Completed:
                time.text = "[77bb2d]" + Language.Get("Screens:Quests.Item.Completed") + "[-]";
                break;
            // For NotAvailable the label also shows quest.AvailableTime, formatted by TimeHelper.
            case QuestStatus.NotAvailable:
                time.text = "[979797]" +
                            Language.GetFormatted("Screens:Quests.Item.NotAvailable", TimeHelper.GetTimeFormatted(quest.AvailableTime, TimeIntervals.Hour, true, " ")) + "[-]";
                break;
            default:
                time.text = null;
                break;
        }

        npcFace.spriteName = quest.Npc.ToString();        
        buttonLabel.text = Language.Get("General.Details");

        // A completed quest shows only the claim button; otherwise tracking and details are shown
        // and claiming is hidden.
        if (quest.IsCompleted)
        {
            _clampButton.SetActive(true);
            trackButton.SetActive(false);
            _detailsButton.SetActive(false);
        }
        else
        {
            _clampButton.SetActive(false);
            trackButton.SetActive(true);
            _detailsButton.SetActive(true);            
        }

       
            
    }

    void OnRouteClick()
    {
        // Tracking works as a toggle: a routed quest loses its route and its border. Otherwise the
        // quest is routed, a HUD notice is shown and the popup closes.
        if (QuestRouter.IsRouted(quest))
        {
            QuestRouter.Instance.HideRoute();
            trackedBorder.SetActive(false);
        }
        else
        {
            AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.RouteQuest", quest.Name));
            QuestRouter.Instance.RouteQuest(quest);
            PopUpController.ClosePopUp(false);
        }
    }

    void OnDetailsClick()
    {
        questList.Details(quest);
    }

    void OnRewardClick()
    {
        QuestHelper.GetReward(quest, OnCompleteQuest);
    }

    /// <summary>
    /// The reward callback may pass null, in which case the quest's own reward list is used
    /// instead.
    /// </summary>
    private void OnCompleteQuest(List<InvGameItem> obj)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Complete quest {0}, type {1}, reward {2}.", quest.Id, quest.Type.ToString(), quest.GetRewardStr());

        UpdateRewardItem(obj ?? quest.GetRewardItems());
    }

    /// <summary>
    /// The items alert is shown, and the hero level display is paused when it exists, before the
    /// items are added. Then AccountState is told of the completion and the quest's route is
    /// removed.
    /// </summary>
    private void UpdateRewardItem(List<InvGameItem> rewardItems)
    {
        AlertManager.ShowItemsAlert(rewardItems, null, OnClickSound.SoundType.Crystal);
        
        if (UIManager.TheMainUI.heroLevel != null)
        {
            UIManager.TheMainUI.heroLevel.paused = true;
        }
        AccountState.AddGeneratedItems(rewardItems, ExperienceType.None);
        
        AccountState.OnQuestComplete(quest, rewardItems);

        QuestRouter.Instance.HideRoute(quest);
    }
}
