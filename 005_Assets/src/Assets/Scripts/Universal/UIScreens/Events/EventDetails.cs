/*
 * Event details screen. Open hides the content, shows a loading alert and requests all participant
 * entries for the event. The response fills the info, prize and standings blocks. For an ended
 * event it looks up the current user's row, and that row decides the comment text and whether the
 * reward button shows. Claiming a reward marks it received in EventsListController, updates the
 * screen and shows the reward items. A server reply of AlreadyBeenRewarded also marks it received,
 * but shows no items. currentUserEventData is shared between SetValues and the reward methods.
 */
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Logger;
using Obravel.Common;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;
using UnityEngine;
using Common;

public class EventDetails : UIScreen
{
    public GameObject scrollableContainer;
    public UITable listContents;
    public EventDetailsInfoBlock infoBlock;
    public UILabel infoLabel;
    public GameObject rewardButton;
    public EventDetailsPrizesBlock prizesBlock;
    public UILabel standingTitleLabel;   
    public EventStandingTable standingTable;
    public UILabel titleLabel;
    public UIButton closeButton;
    public Popups parentPopup;

    GameEventResponseData eventData;
    /// <summary>
    /// Holds the current user's row only after an ended event's data was found. Otherwise it is
    /// null.
    /// </summary>
    GameEventInfoResponseData currentUserEventData;

    protected virtual void OnEnable()
    {
        UpdateEscapePermission();
    }
    
    /// <summary>
    /// Escape is allowed exactly when the close button is visible.
    /// </summary>
    protected void UpdateEscapePermission()
    {
        InputManager.PopupAllowEscape = closeButton.gameObject.activeSelf;
    }

    void OnDestroy()
    {
    }

    public override void Open(object[] param)
    {
        eventData = (GameEventResponseData)param[0];
        
        title = Language.Get("General:General.Details");
        
        titleLabel.text = eventData.Title;
        
        // The close button appears only when a parent popup exists to return to. The escape
        // permission is refreshed to match.
        closeButton.gameObject.SetActive(parentPopup != Popups.None);
        UpdateEscapePermission();

        // A null argument hides the scrollable content until the server response arrives.
        SetValues(null);
        AlertManager.ShowLoadingAlert();
        CustomNetwork.Operations.GameEventInfoListOp.SendRequest(GameEventInfoListHandler, new GameEventInfoListRequest(eventData.Id), OnGameEventFail);
    }

    void OnGameEventFail(short returnCode)
    {
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode);
    }
    
    void GameEventInfoListHandler(GameEventInfoListResponse response)
    {
        AlertManager.HideAlert();
        List<GameEventInfoResponseData> eventUserDatas = GameEventInfoResponseData.DeserializeMany(response.GameEventInfoes);
        foreach (GameEventInfoResponseData eventUserData in eventUserDatas)
        {
            Log.i(eventUserData.ToString());
        }
        
        SetValues(eventUserDatas);
    }
    
    /// <summary>
    /// A null list only hides the content. Any list, even an empty one, shows it and rebuilds every
    /// block. The info label shows one of four cases. An ended event shows reward received, not
    /// received, or not participated. An unmet level shows the required level. Otherwise the label
    /// is hidden.
    /// </summary>
    void SetValues(List<GameEventInfoResponseData> eventUserDatas)
    {
        currentUserEventData = null;

        bool isDataCorrect = eventUserDatas != null;
        scrollableContainer.SetActive(isDataCorrect);
        if (!isDataCorrect)
        {
            return;
        }
        
        bool isCurrentUserInfoFound = false;
        bool isEventEnded = eventData.IsEnded;
        // The user's row is searched only for ended events whose level requirement the user met. A
        // running event therefore never shows the reward button.
        if (isEventEnded && eventData.IsCurrentUserMetLevelRequirements())
        {
            foreach (GameEventInfoResponseData eventUserData in eventUserDatas)
            {
                if (eventUserData.UserId == AccountState.UserInfo.Id)
                {
                    currentUserEventData = eventUserData;
                    isCurrentUserInfoFound = true;
                    break;
                }
            }
        }
        bool isRewardReceived = isCurrentUserInfoFound && EventsListController.IsRewardReceived(eventData.Id);        
        
        if (isEventEnded)
        {
            infoLabel.gameObject.SetActive(true);
            string labelKey = "Events.Details.Comment.";
            if (isCurrentUserInfoFound)
            {
                labelKey += isRewardReceived ? "RewardReceived" : "RewardNotReceived";
            }
            else
            {
                labelKey += "NotParticipated";
            }
            infoLabel.text = Language.Get(labelKey, "Screens");
        }
        else if (!eventData.IsCurrentUserMetLevelRequirements())
        {
            infoLabel.gameObject.SetActive(true);
            infoLabel.text = Language.GetFormatted("Screens:Events.Details.Comment.Level", eventData.RequiredLevel);
        }
        else
        {
            infoLabel.gameObject.SetActive(false);
        }
        
        infoBlock.gameObject.SetActive(!isEventEnded);
        if (!isEventEnded)
        {
            infoBlock.SetData(eventData);
        }   
        
        // The button shows only when the user's row exists and no reward is recorded for this
        // event.
        rewardButton.SetActive(isCurrentUserInfoFound && !isRewardReceived);
        
        prizesBlock.SetData(eventData);      
        
        standingTitleLabel.text = Language.Get("Events.Details.Standing.Title." + (isEventEnded ? "final" : "current"), "Screens");   
        standingTable.SetData(eventData, eventUserDatas, isEventEnded);
        
        listContents.Reposition();
    }

    /// <summary>
    /// Relies on currentUserEventData, which is set under the same condition that shows the reward
    /// button.
    /// </summary>
    void GetReward()
    {
        AlertManager.ShowLoadingAlert();        
        CustomNetwork.Operations.GameEventRewardOp.SendRequest(OnRewardResponse, new GameEventRewardRequest(currentUserEventData.GameEventId), OnRewardFail);
    }

    void OnRewardFail(short returnCode)
    {
        AlertManager.HideAlert();
        // A reward the server has already given is treated as received after the alert is closed,
        // without showing the items.
        if (returnCode == (short)CustomErrorCode.AlreadyBeenRewarded)
        {
            AlertManager.ShowAlert(Language.Get("Screens:Events.Reward.AlreadyReceived.Title"),
                                   Language.Get("Screens:Events.Reward.AlreadyReceived.Text"),
                                   OnAlreadyReceivedAlert);
        }
        else
        {
            AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode);   
        }
    }
    
    void OnRewardResponse(GameEventRewardResponse response)
    {
        Log.i("Reward responce code: params: " + response);
        AlertManager.HideAlert();        
        OnRewardConfirmation(true);
    }
    
    void OnAlreadyReceivedAlert()
    {
        OnRewardConfirmation(false);
    }

    /// <summary>
    /// Records the reward locally and updates the label and button in place, so the screen need not
    /// reload.
    /// </summary>
    void OnRewardConfirmation(bool showRewards)
    {
        EventsListController.SetRewardReceived(eventData.Id, true);
        infoLabel.text = Language.Get("Events.Details.Comment.RewardReceived", "Screens");
        rewardButton.SetActive(false);
        if (showRewards)
        {
            ShowRewardsPopup();
        }
    }
    
    /// <summary>
    /// Computes the reward from the user's position, event type and event value. It logs a
    /// statistics event and lists the funds as items. The voucher count is appended as one more
    /// item under the fixed id.
    /// </summary>
    void ShowRewardsPopup()
    {
		int standing = currentUserEventData.Position;
        int value = currentUserEventData.EventValue;
        GameEventType eventType = eventData.GameEventType;
        Funds reward;
        int voucher;
        GameEventHelper.Reward(standing, eventType, value, out reward, out voucher);

		Statistics.AddFundsReceiveEvent(RewardSource.Events, (byte)eventData.GameEventType, reward);

        List<InvGameItem> rewards = (List<InvGameItem>)InvGameItem.CreateItems(reward);
        const int CryorTokenId = -6000;
        rewards.Add(InvGameItem.Create(CryorTokenId, voucher));        
        AlertManager.ShowItemsAlert(rewards,
                                    AlertManager.HideAlert,
                                    Language.Get("Events.Reward.Title", "Screens"),
                                    Language.Get("Events.Reward.Rewards", "Screens"),
                                    EnumExtensions.GetRewardDescription(eventType, standing, value),
                                    OnClickSound.SoundType.Click
                                    );
    }
    
    /// <summary>
    /// Closes this popup and reopens the parent popup when one was given.
    /// </summary>
    void OnCloseClick()
    {
        PopUpController.ClosePopUp(false);
        if (parentPopup != Popups.None)
        {
            PopUpController.OpenPopUp(parentPopup, false, "GUI");
        }
    }
}
