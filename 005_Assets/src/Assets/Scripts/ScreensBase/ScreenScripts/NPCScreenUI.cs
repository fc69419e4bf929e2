/*
 * Shows one NPC, passed to Open as param[0]: a 3D copy of its model, its phrase, an optional
 * button to its own screen, and a panel that switches between a quest list and one quest's
 * details. The quest list is rebuilt from AccountState on open, on each OnQuestUpdate notification
 * and when the screen is restored. Open registers the notification observer and OnDestroy removes
 * it. The npc field must be set before any quest or doll method runs, because they all dereference
 * it.
 */
using Epic.Data.Common.QuestModel;
using UnityEngine;
using System.Collections.Generic;
using Common.Types;
using Epic.Data.Common.Utils;
using Common;

public class NPCScreenUI : UIScreen
{
    public NPC.ScreenNames screenName;
    public UILabel buttonLabel;
    public UIButton screenButton;
    public UILabel titleLabel;
    public UILabel phraseLabel;
    public GameObject root3d;
    public Camera inventoryCam;

    public UIQuestList questList;
    public UIQuestDetails questDetails;

    private NPC npc;
    private List<BaseQuest> currentQuests;

    /// <summary>
    /// Gives NpcType.None before Open has set an NPC.
    /// </summary>
    public NpcType npcType { get { return npc != null ? npc.npcType : NpcType.None; } }

    public override void Open(object[] param)
    {
        // The cast throws if param[0] is not an NPC, and npc must be set before UpdateNPC and
        // OnQuestsUpdated read it.
        npc = (NPC)param[0];
        UpdateNPC();
        titleLabel.text = Language.Get("Screens:NPCScreen.QuestsHeader");
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnQuestsUpdated, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
        OnQuestsUpdated();
    }

    /// <summary>
    /// Adapter so the notification center can call the parameterless refresh.
    /// </summary>
    void OnQuestsUpdated(NotificationCenter.Notification notification)
    {
        OnQuestsUpdated();
    }

    public override void ScreenRestored()
    {
        base.ScreenRestored();
        UpdateQuestList();
    }

    private void UpdateQuestList()
    {
        // While the details panel is shown the list is not rebuilt; ShowQuestsList rebuilds it on
        // return.
        if (questList.gameObject.activeInHierarchy)
        {
            questList.Set(currentQuests, this);
        }
    }

    public void OnQuestsUpdated()
    {
        // Collects this NPC's quests, then adds a completed copy of each accepted talk quest that
        // targets this NPC, and sorts the lot using BaseQuest's own ordering.
        currentQuests = AccountState.FindQuestByNPC(npc.npcType);

        List<NpcTalkQuestModel> completedNpcTalkQuests = AccountState.FindQuestsOfType<NpcTalkQuestModel>(QuestType.OnceNpcTalk);
        foreach (NpcTalkQuestModel quest in completedNpcTalkQuests)
        {
            if (quest.TargetNpc == npc.npcType && quest.IsAccepted)
            {
                currentQuests.Add(NpcTalkQuestModel.CreateCompleted(quest));
            }
        }
  
        currentQuests.Sort();
        UpdateQuestList();
    }

    private void UpdateNPC()
    {
        // When the crystal shop is disabled in storage, the screen name is cleared on the NPC
        // object itself, which hides the screen button below.
        if (npc.screenName == NPC.ScreenNames.CrystalShop && !Obravel.Storage.Storage.Get<Common.Models.StorageModels.CrystalShopStorageItem>(new Common.Models.StorageModels.SimpleStorageKey(Common.Types.StorageKeyType.CrystalShop)).Enabled)
        {                
            npc.screenName = NPC.ScreenNames.None;
        }

        title = npc.npcType.Name();
        screenName = npc.screenName;
        phraseLabel.text = npc.ScreenPhrase;
        screenButton.gameObject.SetActive(screenName != NPC.ScreenNames.None);
        buttonLabel.text = npc.NpcButtonTitle;

        // The clone is stripped of interactive parts, parented under root3d, placed in front of
        // the camera space at a fixed offset, turned 180 degrees on Y and given drag rotation
        // through inventoryCam.
        GameObject npcDoll = (GameObject)GameObject.Instantiate(npc.gameObject);
        ClearDoll(npcDoll);
        DollSpecialAdjust(screenName, npcDoll);

        npcDoll.transform.parent = root3d.transform;
        npcDoll.transform.localPosition = new Vector3(0, -0.5f, 1.5f);
        npcDoll.transform.localRotation = Quaternion.Euler(0, 180, 0);
        npcDoll.transform.localScale = Vector3.one;
        var rotation = npcDoll.AddComponent<HeroRotate>();
        rotation.rotationCam = inventoryCam;
        Inventory.PrepareItemForInventory(npcDoll);
    }

    private void ClearDoll(GameObject npcDoll)
    {
        // Each part is optional; a missing dialog trigger, spinner or sign panel is skipped.
        DialogTrigger dialogTrigger = npcDoll.GetComponentInChildren<DialogTrigger>();
        if (dialogTrigger != null)
        {
            dialogTrigger.gameObject.SetActive(false);
        }
        Spin spin = npcDoll.GetComponentInChildren<Spin>();
        if (spin != null)
        {
            spin.gameObject.SetActive(false);
        }
        NPCSignPanel phrasePanel = npcDoll.GetComponentInChildren<NPCSignPanel>();
        if (phrasePanel != null)
        {
            phrasePanel.DialogPanel.Hide();
        }
    }

    private void DollSpecialAdjust(NPC.ScreenNames screenName, GameObject npcDoll)
    {
        // For the crafting NPC the anvil and craft object are hidden on the copy.
        if (screenName == NPC.ScreenNames.CraftSelectMenu)
        {
            NPCWeaponSmith weaponSmith = npcDoll.GetComponent<NPCWeaponSmith>();
            if (weaponSmith != null)
            {
                weaponSmith.anvil.SetActive(false);
                weaponSmith.craftObject.SetActive(false);
            }
        }
    }

    public void ShowQuestDetails(BaseQuest item)
    {
        questList.gameObject.SetActive(false);
        questDetails.gameObject.SetActive(true);
        // titleLabel is passed so the details view can set the header; ShowQuestsList restores it.
        questDetails.Set(item, titleLabel);
    }

    public void ShowQuestsList()
    {
        questList.gameObject.SetActive(true);
        questDetails.gameObject.SetActive(false);
        UpdateQuestList();
        titleLabel.text = Language.Get("Screens:NPCScreen.QuestsHeader");
    }

    void EnterScreen()
    {
        NpcType npcType = npc.npcType;
        // When the NPC's feature is not yet allowed, an alert with the denied message is shown
        // instead of opening the screen.
        if (FeaturesPermission.Allow(npcType))
        {
            UIManager.Instance.ShowScreen(screenName);
        }
        else
        {
            AlertManager.ShowAlert(Language.Get("Screens:Alert.NPC.HigherLevel"), FeaturesPermission.DeniedMessage(npcType, NPC.ScreenNames.None));
        }
    }

    private void OnDestroy()
    {
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnQuestUpdate, OnQuestsUpdated);
    }
}
