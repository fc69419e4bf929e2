using UnityEngine;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using Obravel.Operations.CustomOperations;
using Epic.Data.Common.QuestModel;
using Common;

public class UIQuestDetails : MonoBehaviour 
{
	public UIGrid SpriteHolder;

	public UIDraggablePanel dPanel;
	public UILabel descriptionLabel;
	public UILabel objectiveLabel;
	public UISprite npcFace;
	public GameObject trackButton;
	public GameObject rewardButton;
	public GameObject acceptButton;
	public GameObject refuseButton;

	public UILabel rewardTitle;
	public UIGrid rewardGrid;
	public GameObject rewardItemPrefab;

	public GameObject ItemDescPrefab;

	public GameObject target;
	public string functionName;

	BaseQuest quest;
	
	private UILabel titleLabel;

	private Vector3 offset = new Vector3(0, 50);
	private Vector3 startPositionTitle;
	private Vector3 startPositionGrid;

    void Awake()
    {
        // These are captured before any Set call and are the base for every later reposition.
        startPositionTitle = rewardTitle.transform.localPosition;
        startPositionGrid = rewardGrid.transform.localPosition;
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnQuestsUpdated, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
    }
    
    private void OnQuestsUpdated(NotificationCenter.Notification notification)
    {
        OnQuestUpdate();
    }

    private void OnDestroy()
    {
        // Unregisters the handler so notifications are not sent to a destroyed panel.
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnQuestUpdate, OnQuestsUpdated);
    }

    public void Set(BaseQuest item, UILabel titleLabel)
	{
        quest = item;
        // Kept so that OnQuestUpdate can call Set again with the same title label.
        this.titleLabel = titleLabel;

        titleLabel.text = item.Name;
        dPanel.ResetPosition();
        descriptionLabel.text = item.Description;
        dPanel.ResetPosition();

        // The panel is reused, so icons from the previously shown quest are removed first.
        AnimationHelper.ClearChildren(SpriteHolder.transform);

        var visualObjective = item.VisualObjective;
        if (visualObjective != null)
        {
            // Set is called again on the same panel, so both positions are restored from the Awake
            // snapshot before any offset. Otherwise the 50-unit shift would add up on each call.
            rewardTitle.transform.localPosition = startPositionTitle;
            rewardGrid.transform.localPosition = startPositionGrid;
            // spriteText is read with the same index, so it must be at least as long as
            // spriteNames.
            for (int i = 0; i < visualObjective.spriteNames.Length; i++)
            {
                var icn = NGUITools.AddChild(SpriteHolder.gameObject,ItemDescPrefab).GetComponent<UIQuestDescItem>(); 
                icn.Set(visualObjective.atlas, visualObjective.spriteNames[i], visualObjective.spriteText[i]);
            }
            SpriteHolder.Reposition();
        } 		
        else 
        {
            // With no visual objective, the rewards move up by the offset. For example, a title at
            // y 100 ends at y 150.
            rewardTitle.transform.localPosition = startPositionTitle + offset;
            rewardGrid.transform.localPosition = startPositionGrid + offset;
        }

        objectiveLabel.text = item.Objective;
		
        if (rewardButton != null) 
        {
            rewardButton.SetActive(item.Status == QuestStatus.Completed);
        }

        if (npcFace != null)
        {
            npcFace.spriteName = item.Npc.ToString();
        }

        if (acceptButton != null) 
        {
            acceptButton.SetActive(item.Status == QuestStatus.Available);
        }
        
        if (refuseButton != null) 
        {
            refuseButton.SetActive(item.CanRefuse);
        }

        AnimationHelper.ClearChildren(rewardGrid.transform);

        List<InvGameItem> items = item.GetRewardItems();
        foreach (InvGameItem i in items)
        {
            GameObject obj = UIManager.AddUIObjectScaled(rewardItemPrefab, rewardGrid.gameObject);
            UIQuestRewardItem rewardItem = obj.GetComponent<UIQuestRewardItem>();

            rewardItem.Set(i);
        }
        rewardGrid.Reposition();

        // With no NPC portrait and a quest that is Completed or NotAvailable, the track button is
        // hidden.
        bool isLocalNPC = npcFace == null && (item.Status == QuestStatus.Completed || item.Status == QuestStatus.NotAvailable);

        trackButton.SetActive(!isLocalNPC);
    }

    void OnAcceptClick() 
	{
        // The loading alert stays up until an accept callback hides it.
        AlertManager.ShowLoadingAlert(null);

        if (quest.IsLocal)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
                "Accept local quest {0}.", quest.Type);

            // Local quests must be LocalQuest instances. Otherwise the cast yields null and
            // reading LocalId throws.
            LocalQuestsBase.Accept((quest as LocalQuest).LocalId, OnQuestAcceptLocal);
        }
        else
        {
            Statistics.AddFlurryEvent("Quest", new object[] { "QuestType", quest.Type, "Accepted", true, "Completed", false, "Canceled", false });
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, 
                "Accept quest {0}, type {1}, reward {2}.", quest.Id, quest.Type.ToString(), quest.GetRewardStr());

            Operations.AcceptQuestOp.SendRequest(OnQuestAcceptHandler, new AcceptQuestRequest(quest.Id), OnQuestAcceptFail);
        }
	}
    
    void OnQuestAcceptLocal()
    {
        AlertManager.HideAlert();

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Accept quest {0}, type {1}, reward {2}.", quest.Id, quest.Type.ToString(), quest.GetRewardStr());
        AlertManager.ShowAlertLang("Screens:Alert.QuestDetails.QuestAccepted");
        OnQuestUpdate();
    }

    private void OnQuestAcceptFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Accept quest failed. Code {0}", returnCode);
        AlertManager.ShowAlertLang("Screens:Quests.AcceptFailed");
    }

    private void OnQuestAcceptHandler(AcceptQuestResponse response)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Accept quest {0}, type {1}, reward {2}.", quest.Id, quest.Type.ToString(), quest.GetRewardStr());
        AlertManager.ShowAlertLang("Screens:Alert.QuestDetails.QuestAccepted");
        OnQuestUpdate();
    }

    void OnRewardClick() 
	{
        QuestHelper.GetReward(quest, OnCompleteQuest);
    }

    void OnCompleteQuest(List<InvGameItem> obj)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Complete quest {0}, type {1}, reward {2}.", quest.Id, quest.Type.ToString(), quest.GetRewardStr());

        // The reward callback may pass null. The quest's own reward list is then used for the
        // alert and the account update.
        UpdateRewardItem(obj ?? quest.GetRewardItems());
        OnQuestUpdate();
    }
		
	void UpdateRewardItem(List<InvGameItem> rewardItems)
	{
        AlertManager.ShowItemsAlert(rewardItems, null, OnClickSound.SoundType.Crystal);

        if (UIManager.TheMainUI.heroLevel != null)
        {
            UIManager.TheMainUI.heroLevel.paused = true;
        }

        AccountState.AddGeneratedItems(rewardItems);
        AccountState.OnQuestComplete(quest, rewardItems);
        QuestRouter.Instance.HideRoute(quest);
    }

    void OnQuestUpdate()
    {
        // Quest-update notifications arrive whenever this object exists, so an inactive panel
        // ignores them instead of redrawing or sending the owner back.
        if (!gameObject.activeInHierarchy)
            return;

        // The panel stays open only while the quest still exists and is Completed, so its reward
        // button is offered. Any other status, or a quest no longer found, hands control back to
        // the target.
        var q = AccountState.FindQuestById<BaseQuest>(quest.Id);
        if (q != null && q.Status == QuestStatus.Completed)
        {
            Set(q, titleLabel);
        }
        else
        {
            GoBack();
        }
    }

    void OnCancelClick() 
	{
        AlertManager.ShowAlertOkCancel(Language.Get("Screens:Alert.QuestDetails.QuestRefused.Title"), Language.Get("Screens:Alert.QuestDetails.QuestRefused.Message"), OnCancelConfirm);
    }

    void OnCancelConfirm()
    {
        AlertManager.ShowLoadingAlert(null);
        if (quest.IsLocal)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
                "Refuse local quest {0}.", quest.Type);

            LocalQuestsBase.Refuse((quest as LocalQuest).LocalId, OnQuestCancelLocal);
        }
        else
        {
            Statistics.AddFlurryEvent("Quest", new object[] { "QuestType", quest.Type, "Accepted", false, "Completed", false, "Canceled", true });
            Operations.CancelQuestOp.SendRequest(OnQuestCancelHandler, new CancelQuestRequest(quest.Id), OnCancelQuestFail);
        }
    }

    private void OnQuestCancelLocal()
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Refuse quest {0} with type {1}.", quest.Id, quest.Type.ToString());
        QuestRouter.Instance.HideRoute(quest);
    }

    private void OnCancelQuestFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Refuse quest failed. Code {0}.", returnCode);

        AlertManager.ShowAlertLang("Screens:Quests.CancelFailed");
    }

    private void OnQuestCancelHandler(CancelQuestResponse response)
    {
        AlertManager.HideAlert();

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
            "Refuse quest {0} with type {1}.", quest.Id, quest.Type.ToString());
        QuestRouter.Instance.HideRoute(quest);
    }

    void OnRouteQuestClick() 
	{
        if (QuestRouter.IsRouted(quest))
        {
            QuestRouter.Instance.HideRoute();
        }
        else
        {
            AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.RouteQuest", quest.Name));
            QuestRouter.Instance.RouteQuest(quest);
        }
        
        // Toggling the route closes the popup and the whole screen, so the map is visible.
        PopUpController.ClosePopUp(false);
        ScreenController.Close();
    }
	
	void GoBack()
	{
		if (target != null)
        {
            target.SetActive(true);
            // Unity's SendMessage with default options logs an error if no component on the target
            // has this method.
            target.SendMessage(functionName);
        }
	}
}
