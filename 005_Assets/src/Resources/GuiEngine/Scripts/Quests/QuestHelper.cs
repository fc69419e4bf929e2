/*
 * Claims a quest reward and then returns the granted items to a single stored callback. NPC-talk
 * quests send a TalkNpc request. Local quests are rewarded on the client and report null items.
 * All other quests send a CompleteQuest request. Both server responses go to one shared handler.
 * That handler hides the loading alert, posts OnQuestUpdate and deserializes the items. The
 * callback sits in a static field, so a second GetReward call made before the first response
 * arrives replaces the first caller's callback.
 */
using System;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using Epic.Data.Common.QuestModel;
using Obravel.Operations.CustomOperations;

public class QuestHelper
{
    /// <summary>
    /// Holds the callback for the claim in progress. It is cleared after it is invoked, so it fires
    /// at most once per claim.
    /// </summary>
    private static Action<List<InvGameItem>> _onComplete;

    public static void GetReward(BaseQuest quest, Action<List<InvGameItem>> onComplete)
    {
        _onComplete = onComplete;
        // The loading alert stays up until a success or failure handler hides it.
        AlertManager.ShowLoadingAlert(null, 30);
        EffectsManager.instance.PlaySFX("GoldBonusSFX");
        
        if (quest.Type == QuestType.OnceNpcTalk)
        {
            Operations.TalkNpcOp.SendRequest(OnQuestCompleteHandler, new TalkNpcRequest((byte) quest.Npc), OnQuestCompleteFail);
        }
        else
        {
            if (quest.IsLocal)
            {
                LocalQuestsBase.Reward(((LocalQuest)quest).LocalId, OnQuestCompleteLocal);
            }
            else
            {
                // Only server-side quests that are not NPC-talk quests get the analytics event and
                // the request log entry.
                Statistics.AddFlurryEvent("Quest", "QuestType", quest.Type, "Accepted", false, "Completed", true, "Canceled", false);
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete quest {0}, type {1}, reward {2}.", quest.Id, quest.Type.ToString(),quest.GetRewardStr());
                Operations.CompleteQuestOp.SendRequest(OnQuestCompleteHandler, new CompleteQuestRequest(quest.Id), OnQuestCompleteFail);
            }   
        }
    }

    /// <summary>
    /// Local rewards produce no item list, so the callback receives null.
    /// </summary>
    private static void OnQuestCompleteLocal()
    {
        AlertManager.HideAlert();
        if (_onComplete != null)
        {
            _onComplete(null);
            _onComplete = null;
        }
    }

    /// <summary>
    /// The user is shown a localized failure alert. The stored callback is not invoked.
    /// </summary>
    private static void OnQuestCompleteFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Complete quest failed. Code {0}", returnCode);
        AlertManager.ShowAlertLang("Screens:Quests.CompleteFailed");
    }

    private static void OnQuestCompleteHandler(TalkNpcResponse response)
    {
        OnQuestCompleteHandler(response.Items);
    }

    private static void OnQuestCompleteHandler(CompleteQuestResponse response)
    {
        OnQuestCompleteHandler(response.Items);
    }

    /// <summary>
    /// Both response types end up here. The OnQuestUpdate notification is posted before the
    /// callback runs, so observers such as QuestList rebuild first.
    /// </summary>
    private static void OnQuestCompleteHandler(List<Dictionary<byte,object>> items)
    {
        AlertManager.HideAlert();
        DelegateNotificationCenter.DefaultCenter.PostNotification(Hero.Unit, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
        if (_onComplete != null)
        {
            _onComplete(ItemResponseData.DeserializeToGameItems(items));
            _onComplete = null;
        }
    }
}
