/*
 * Draws one row of an NPC's quest list: name, status text wrapped in NGUI colour markup, a border
 * when the quest is routed, a track button only for accepted quests, and a button labelled and
 * skinned for reward or details. ButtonClicked hands the quest to the owning NPCScreenUI for the
 * details view, and OnRouteClick toggles routing for it.
 */
using UnityEngine;
using Epic.Data.Common.QuestModel;
using Epic.Data.Common.Utils;
using Common;

public class UIQuestBlock : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel stateLabel;
    public UILabel buttonLabel;
    public UISprite buttonSprite;
    public GameObject trackedBorder;
    public GameObject trackButton;

    private NPCScreenUI npcScreen;
    private BaseQuest item;

    public void SetItem(BaseQuest quest, NPCScreenUI npcScreen)
    {
        this.item = quest;
        this.npcScreen = npcScreen;

        trackedBorder.SetActive(QuestRouter.IsRouted(quest));
        trackButton.SetActive(quest.Status == QuestStatus.Accepted);

        nameLabel.text = quest.Name;
        switch (quest.Status)
        {
            case QuestStatus.Available:
                stateLabel.text = "[ff9d02]" + Language.Get("Screens:Quests.Item.Available") + "[-]";
                break;
            case QuestStatus.Accepted:
                stateLabel.text = "[f75047]" + Language.Get("Screens:Quests.Item.Accepted") + "[-]";
                break;
            case QuestStatus.Completed:
                stateLabel.text = "[77bb2d]" + Language.Get("Screens:Quests.Item.Completed") + "[-]";
                break;
            case QuestStatus.NotAvailable:
                // Unavailable quests show when they become available, formatted with an hour
                // interval.
                stateLabel.text = "[979797]" + Language.GetFormatted("Screens:Quests.Item.NotAvailable", TimeHelper.GetTimeFormatted(quest.AvailableTime, TimeIntervals.Hour)) + "[-]";
                break;
            default:
                // Any other status clears the label.
                stateLabel.text = null;
                break;
        }
        buttonLabel.text = quest.IsCompleted ? Language.Get("Screens:NPCScreen.RewardButton") : Language.Get("Screens:NPCScreen.DetailsButton");
        buttonSprite.spriteName = quest.IsCompleted ? "npc_profile_new_rewards_btn1" : "npc_profile_new_details_btn1";
    }

    void ButtonClicked()
    {
        npcScreen.ShowQuestDetails(item);
    }

    void OnRouteClick()
    {
        // Un-routing hides the border here; routing closes the screen instead, so the border is
        // not updated.
        if (QuestRouter.IsRouted(item))
        {
            QuestRouter.Instance.HideRoute();
            trackedBorder.SetActive(false);
        }
        else
        {
            AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.RouteQuest", item.Name));
            QuestRouter.Instance.RouteQuest(item);
            ScreenController.Close();
        }
    }
}
