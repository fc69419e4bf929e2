/*
 * Prepares the home scene when it initializes: it updates tutorial progress, removes NPCs the
 * player has not rescued yet, sets up UI blocks and dialog bubbles, and syncs progress with the
 * server. If serialized requests are unavailable, it looks for a completed daily tavern-hire quest
 * and shows its reward alert. When the player confirms, it sends the completion request, and the
 * response adds the items. The quest id passes from Init to SendCompleteQuest through
 * AccountState.tavernBonusQuestId. The class also provides a per-session home room name.
 */
using UnityEngine;
using System;
using Epic.Data.Common.QuestModel;
using static CustomNetwork;
using Common.Types;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Obravel.Operations.CustomOperations;
using Obravel.Utilities;
using Common;

public class HomeGameManager : BaseGameManager
{
    private static string _homeRoomName;
    public GameObject guard;
    public GameObject[] family;
    public GameObject partyManager;
    public GameObject arenaMaster;
    public GameObject weaponSmith;
    /// <summary>
    /// Built lazily as Home plus a new GUID and reused until ClearRoomName resets it; the next read
    /// then generates a fresh name.
    /// </summary>
    public static string HomeRoomName
    {
        get {
            if (string.IsNullOrEmpty(_homeRoomName))
            {
                _homeRoomName = "Home" + Guid.NewGuid();
            }
            return _homeRoomName;
        }
    }

    public static void ClearRoomName()
    {
        _homeRoomName = null;
    }

    protected override void Init()
    {
        // Set before base.Init, so base initialization already runs with solo mode off.
        AccountState.EnabledSoloMode = false;

        base.Init();

        // Once FinishedLevel exceeds -1, ForestTutorial is set the first time and synced
        // immediately.
        if (AccountState.UserInfo.FinishedLevel > -1 && !AccountState.Progress.ForestTutorial)
        {//Если это первый вход после обучения карты, покажем персонажа ответственного за выбор оружия.
            AccountState.Progress.ForestTutorial = true;
            AccountState.Progress.SynchronizeWithServer();
        }

        if (AccountState.UserInfo.FinishedLevel > -1)
        {
            AccountState.Progress.Tutorial = true;
            AchievementMngr.CheckFinishLevel();
        }

        UpdateRescuedCharacters();
        UpdateAbilitiesBlock();

        UIManager.TheMainUI.UpdateArenaButton();

        FriendsManager.Instance.UpdateFriends(1800); // 30 min

        // Double tap is enabled only once the forest tutorial flag is set.
        Hero.instance.enableDoubleTap = AccountState.Progress.ForestTutorial;

        var dialogPrefab = Resources.Load("DialogBlock") as GameObject;
        foreach (var character in Hero.Characters){
            var go = NGUITools.AddChild(character.gameObject, dialogPrefab);
            go.SetActive(true);
        }

        AccountState.Progress.SynchronizeWithServer();
        // Either the level-progress serialized request runs, or the tavern bonus quests are
        // scanned here; break keeps it to the first completed quest, since tavernBonusQuestId
        // holds a single id.
        if(BaseGameManager.IsSerializedRequestAvailable){
            this.LevelProgress.MakeSerializedRequest();
        } else
            foreach (var quest in AccountState.FindQuestsOfType<TavernHireQuestModel>(QuestType.DailyTavernBonus)){
                if( quest.Status == QuestStatus.Completed ){
                    AccountState.tavernBonusQuestId = quest.Id;
                    // Confirming the alert calls SendCompleteQuest; the statistics event records
                    // quest.Count as the first Funds amount.
                    AlertManager.ShowItemsAlert(
                        quest.GetRewardItems(),
                        SendCompleteQuest,
                        Language.Get("Screens:TavernBonus.Title"),
                        Language.Get("Screens:TavernBonus.Reward"),
                        string.Format(Language.Get("Screens:TavernBonus.Description"), quest.Count),
                        OnClickSound.SoundType.Click);
                    Statistics.AddBonusFundsReceiveEvent(BonusType.TavernHire, (int)quest.Type, new Common.Types.Funds(quest.Count,0,0));
                    break;
                }

            }
    }

    private void UpdateAbilitiesBlock()
    {
        UIManager.TheMainUI.abilitiesBlock.SetActive(AccountState.Progress.ForestTutorial ? true : false);
    }

    /// <summary>
    /// Destroys scene NPCs whose progress flag is unset; the guard depends on ForestTutorial, the
    /// others on their rescue flags.
    /// </summary>
    private void UpdateRescuedCharacters()
    {
        if (!AccountState.Progress.ForestTutorial)
        {
            Destroy(guard);
        }
        if (!AccountState.Progress.FamilyRescued)
        {
            for (int i = 0; i < family.Length; i++)
            {
                Destroy(family[i]);
            }
        }
        if (!AccountState.Progress.PartyManagerRescued)
        {
            Destroy(partyManager);
        }
        if (!AccountState.Progress.ArenaMasterRescued)
        {
            Destroy(arenaMaster);
        }
        if (!AccountState.Progress.WeaponSmithRescued)
        {
            Destroy(weaponSmith);
        }
    }

    /// <summary>
    /// Uses the id stored in Init; success and failure go to the two handlers below.
    /// </summary>
    void SendCompleteQuest(){
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete tavern quest {0}.", AccountState.tavernBonusQuestId);
        Operations.CompleteQuestOp.SendRequest(
            OnQuestCompleteHandler,
            new CompleteQuestRequest(AccountState.tavernBonusQuestId),
            OnQuestCompleteFail);
    }

    /// <summary>
    /// The short return code is cast to CustomErrorCode for the error message.
    /// </summary>
    void OnQuestCompleteFail(short returnCode){
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode, null);
    }

    /// <summary>
    /// Hides the reward alert, then converts the response items to game items and adds them with no
    /// experience type.
    /// </summary>
    void OnQuestCompleteHandler(CompleteQuestResponse response){
        AlertManager.HideAlert();
        AccountState.AddGeneratedItems(ItemResponseData.DeserializeToGameItems(response.Items), ExperienceType.None);
    }
}
