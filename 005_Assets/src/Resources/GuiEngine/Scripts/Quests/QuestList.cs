/*
 * Shows the account's quests as a list of slots, with a details view that replaces the list. Awake
 * resets the view and subscribes to OnQuestUpdate. It then builds the item and slot lists and
 * fills them. On each update the quest list is rebuilt from AccountState.Quests, sorted, and laid
 * out again. Details and the back button switch between the list and a single quest's details.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Common;

public class QuestList : GenericSlotContainer<UIQuestSlot>
{
    public GameObject listContainer;
    public UIQuestDetails questDetails;
    public GameObject backButton;
    public UILabel questTitle;

    private List<BaseQuest> items;

    void Awake() {
        // Must come before GetQuests, which assumes the widgets are already set to list mode.
        ResetState();
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnQuestsUpdated, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
        GetQuests();
    }

    void OnQuestsUpdated(NotificationCenter.Notification notification) {
        OnQuestListUpdated();
    }

    void OnDestroy() {
        // Removes the subscription so a destroyed list no longer gets quest updates.
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnQuestUpdate, OnQuestsUpdated);
    }

    void ResetState() {
        questTitle.text = Language.Get("Screens:Quests.Title");
        questDetails.gameObject.SetActive(false);
        backButton.SetActive(false);
        listContainer.SetActive(true);
    }

    public void Details(BaseQuest quest) {
        listContainer.SetActive(false);
        backButton.SetActive(true);
        questDetails.gameObject.SetActive(true);
        questDetails.Set(quest, questTitle);
        
    }
    void GetQuests() {
        // Both lists have to exist before OnQuestListUpdated runs, because it calls items.Clear.
        slots = new List<UIQuestSlot>(5);
        items = new List<BaseQuest>(5);
        OnQuestListUpdated();
    }

    void OnQuestListUpdated() {
        items.Clear();
        foreach (BaseQuest quest in AccountState.Quests) {
            // Quests with no NPC are never shown.
            if (quest.Npc == Common.Types.NpcType.None) {
                continue;
            }
            // Event quests are hidden while they are marked as not available.
            if ((quest is GameEventQuestModel) && (quest as GameEventQuestModel).IsNotAvailable) {
                continue;
            }
            items.Add(quest);
        }
        // Sorts by BaseQuest's own default ordering.
        items.Sort(); 
        Filter(null);
    }

    /// <summary>
    /// The type argument is ignored. Every quest in items is shown.
    /// </summary>
    public override void Filter(System.Enum type)
    {
        dPanel.ResetPosition();
        ClearSlots();
        for (int i = 0; i < items.Count; i++)
        {
            BaseQuest element = items[i];
            UIQuestSlot q = GetSlot(i);
            q.SetQuest(element, this);
        }
        // The panel position is reset both before and after the grid repositions, so the list
        // starts at the top.
        backpack.Reposition();
        dPanel.ResetPosition();
    }

    private void OnBackClick() {
        ResetState();
    }
}
