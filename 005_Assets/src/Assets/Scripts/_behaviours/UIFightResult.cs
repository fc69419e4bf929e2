/*
 * Victory screen built on BaseFightResult. ShowResult works out the next mission name, records the
 * win, pins heroes and hides enemies, fills statistics and reward tiles, sets the title, lays out
 * the bottom buttons and submits results. ShowFinishResult later receives the granted items and
 * share value, and ChangeItems swaps each bag placeholder for a granted item one at a time. A
 * Facebook story can be shared; on success the screen asks the server for a share bonus and shows
 * the funds. FinishLevel returns home and NextFight loads the next mission scene.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using Facebook;
using UnityEngine;
using Obravel.ByteParser;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using Common;

public class UIFightResult : BaseFightResult
{
    public UILabel resultLabel;
    public GameObject leftItemsButton;
    public GameObject rightItemsButton;
    public UILabel itemsLabel;
    public UIImageButton facebookButton;
    public GameObject continueButton;
    public GameObject nextButton;

    public Transform victoryParticlesRoot;
    public EmoticonsLabel shareLabel;
    private bool fbShared;

    private Funds sharedFunds;
    bool needSendFinishLevel;
    
    private float pauseTime = 0.95f;
    

    public UILabel descLabel;

    [SerializeField]
    private string _nextString;
    private bool beReLogin;
    private bool needSendShareBonus;

    #region public implements

    public void ShowResultWithDelay(FightResultInfo info)
    {
        StartCoroutine("ShowResult", info);
    }
    #endregion

    /// <summary>
    /// True when any party buddy belongs to a different account than the current user.
    /// </summary>
    private bool HaveHireInParty
    {
        get
        {
            foreach (Buddy buddy in Hero.party)
            {
                if (buddy.heroView.AccountId != AccountState.UserInfo.Id)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Next is offered only with a known next mission, in single player, and with no hired buddy.
    /// </summary>
    private bool CanGoNext
    {
        get
        {
            return !string.IsNullOrEmpty(_nextString) && AccountState.isSinglePlayer && !HaveHireInParty;
        }
    }

    #region private implements
    
    private IEnumerator ShowResult(FightResultInfo info)
    {
        var curr = (short)InfoGameManager.current.LevelProgress.LevelNumber;
        // Only levels 0 to 31 get a next name: level 31 yields level 32, and at 32 or above
        // _nextString keeps its serialized value.
        if (curr >= 0 && curr + 1 < 33)
        {
            _nextString = SpecialLocations.LevelNameByProgressType((LevelProgressType)(curr + 1));
        }

        TimeScaleManager.Pause(false);
        AccountState.LastMissionFightResult = FightResult.Win;
        AccountState.singlePlayerFinished = AccountState.isSinglePlayer || AccountState.isDungeon;
        StopAction();
        defaultItems = new List<ResultItem>();

        EffectsManager.instance.FadeOutMusic(.8f);

        SetInfo(info);
        AddFinalItems();

        EndSceneAction();
        resultLabel.text = AccountState.isDarkTower ? Language.Get("FightResult.Congratulations", "Screens") : Language.Get("FightResult.Victory", "Screens");
        
        if (AccountState.isDarkTower)
        {
            // At the top floor the current floor counts as cleared, otherwise the one below it
            // does; with floor 5 of a higher maximum the text shows 4, and the count is never
            // below 0.
            var countFloor = (int) ((int)DarkTowerRaidGameManager.MAX_FLOOR == DarkTowerRaidGameManager.CurrentFloor ? DarkTowerRaidGameManager.CurrentFloor : DarkTowerRaidGameManager.CurrentFloor - 1);
            descLabel.text = Language.GetFormatted("Screens:DarkTowerRaid.Cleared.Alert.Description", (short) Mathf.Max(0, countFloor));
        }
        
        EffectsManager.instance.FadeOutMusic(1f);
        EffectsManager.instance.PlaySFX("VictoryMenuSFX");

        victoryParticlesRoot.gameObject.SetActive(true);
        shareLabel.text = Language.Get("General:General.Share");
        // sharedFunds stays null until ShowFinishResult sets it.
        sharedFunds = null;
        if (defaultItems != null)
        {
            leftItemsButton.SetActive(defaultItems.Count > 5);
            rightItemsButton.SetActive(defaultItems.Count > 5);
        }

        itemsLabel.text = Language.Get("Screens:FightResult.Reward");
        InfoGameManager.current.SubmitResults();
        SetPositionBottomButton();
        yield return null;
    }

    private void SetPositionBottomButton()
    {
        facebookButton.gameObject.SetActive(true);
        facebookButton.isEnabled = CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook);
        // The Facebook button is activated just above, so on this path the continue button always
        // moves left to -142.
        continueButton.transform.localPosition = new Vector3((facebookButton.gameObject.activeSelf || CanGoNext) ? -142 : 0, -210, 0);
        nextButton.SetActive(CanGoNext);

        // When Next is shown, the Facebook button moves to x 0, y -144, above the bottom row.
        if (CanGoNext && facebookButton.gameObject.activeSelf)
        {
            facebookButton.transform.localPosition = new Vector3(0, -144, 0);
        }
    }

    /// <summary>
    /// Collapses the bottom row to a single centred continue button.
    /// </summary>
    public void FailedSendResult()
    {
        facebookButton.gameObject.SetActive(false);
        nextButton.SetActive(false);
        
        continueButton.SetActive(true);
        continueButton.transform.localPosition = new Vector3(0, -210, 0);
    }

    public void ShowFinishResult(List<InvGameItem> items, int shareResponse)
    {
        // A share value of 0 means no bonus and leaves zero funds; any other value is converted by
        // SocialHelper.
        sharedFunds = new Funds(0, 0, 0);
        if (shareResponse != 0)
        {
            sharedFunds = SocialHelper.GetShareFundsByValue(shareResponse);
        }
        shareLabel.text = Language.Get("General:General.Share") + " " + sharedFunds.ToPriceStr();
        // resultItems is matched by index to the bag placeholders in addedItems.
        resultItems = items;
        SetPositionBottomButton();
        StartCoroutine("ChangeItems");
    }

    private void ShareFacebook()
    {        
        // fbShared is set only after the server grants the share bonus, so failed or cancelled
        // shares can be tried again.
        if (fbShared)
        {
            AlertManager.ShowAlertLang("Screens:FightResult.FbAlreadyShared");
            return;
        }
        FBShare();
    }

    private void FBShare()
    {
        if (FacebookHelper.Instance.IsLoggedIn)
        {
            // The loading alert, with a 60 timeout, and the pause stay until FacebookShared runs.
            AlertManager.ShowLoadingAlert((OnLoadingTimeoutDelegate)null, 60);
            TimeScaleManager.Pause(true);
            FacebookHelper.Instance.PostStory(
                                Language.Get("Screens:FightResult.ShareVictory.Title"),
                                Language.Get("GameTitle"),
                                Language.Get("Screens:FightResult.ShareVictory.ShortText"),
                                FacebookShared);
        }
        else
        {
            // Only one login is tried per screen: a successful login calls FBShare again, and a
            // second pass without a session shows the failure alert.
            if (!beReLogin)
            {
                beReLogin = true;
                FacebookHelper.Instance.Login(FBShare);
            }
            else
            {
                AlertManager.ShowAlertLang("Social:FBShare.SharingFailed");
            }
        }
    }

    private void FacebookShared(FBResult result)
    {
        Log.i("FB, shared: {0} Error:{1}", result.Text, result.Error);

        JSONObject json = null;
        var canceled = false;
        if (!string.IsNullOrEmpty(result.Text))
        {
            json = new JSONObject(result.Text);
            // A post cancelled by the user is treated like an error; an empty response text counts
            // as not cancelled.
            canceled = json.HasField("cancelled") && json.GetField("cancelled").b;
        }

        TimeScaleManager.Pause(false);

        if (result.Error != null || canceled)
        {
            AlertManager.HideAlert();
            AlertManager.ShowAlertLang("Social:FBShare.SharingFailed");
        }
        else
        {
            Log.i("Network state after shared: {0}.", PhotonNetwork.connectionStateDetailed);
            // The bonus request is sent only while the Photon peer is joined to a room; otherwise
            // needSendShareBonus is set instead.
            if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
            {
                Operations.SocialShareOp.SendRequest(OnGetShareBonus, new SocialShareRequest(), OnSocialShareFail);
            }
            else
            {
                needSendShareBonus = true;
            }
            // The button is disabled after any successful post, whether or not the bonus request
            // went out.
            facebookButton.isEnabled = false;
        }
    }

    private void OnSocialShareFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Share bonus failed {0}.", returnCode);
        AlertManager.ShowAlertLang("Social:FBShare.SharingFailed");
    }

    private void OnGetShareBonus(SocialShareResponse response)
    {        
        AlertManager.HideAlert();
        // Shows the funds set by ShowFinishResult as reward items.
        AlertManager.ShowItemsAlert(
                InvGameItem.CreateItems(sharedFunds),
                () => { },
                Language.Get("Screens:FightResult.ShareSuccess.Title"),
                Language.Get("Screens:FightResult.ShareSuccess.Reward"),
                Language.Get("Screens:FightResult.ShareSuccess.Message"),
                OnClickSound.SoundType.Click
            );
        
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Share bonus {0}.", sharedFunds);
        
        fbShared = true;
        shareLabel.text = Language.Get("Screens:FightResult.Shared");
    }

    private IEnumerator ChangeItems()
    {
        if (resultItems != null)
        {
            // Stops at the shorter list: with 3 bags and 2 granted items, only the first two bags
            // change. addedItems must be set whenever resultItems is.
            for (int i = 0; i < Mathf.Min(resultItems.Count, addedItems.Count); i++)
            {
                EffectsManager.instance.PlaySFX("VictoryMenuItemSFX");
                yield return StartCoroutine(ChangeItem(addedItems[i], resultItems[i]));
            }
        }
    }

    private IEnumerator ChangeItem(ResultItem item, InvGameItem resultItem)
    {
        // Each half lasts half of pauseTime, 0.475 seconds, and WaitForSeconds runs on scaled
        // time, so the swap waits while the time scale is 0.
        var time = pauseTime / 2;        

        item.TweenA(1f, 0.3f, time);
        yield return new WaitForSeconds(time);
        
        // When the helper sets the sprite, the tile shows the stack count; otherwise weapons and
        // armor get craft levels and the base item icon is used.
        if (ItemUISetter.SetSpriteImage(resultItem, item.image))
        {
            item.labelBlock.SetActive(true);
            item.amount.text = resultItem.Count.ToString();
        }
        else
        {
            if (resultItem.baseItem.slot == SlotType.Weapon || resultItem.baseItem.slot == SlotType.Armor)
            {
                item.SetCraftLevels(resultItem.CraftMaxLevel);
            }
            item.image.spriteName = resultItem.baseItem.iconName;
        }

        item.TweenA(0.3f, 1f, time);

    }
    #endregion

    #region DestroyUnits

    private void StopAction()
    {
        // Puts the main hero at its home position and holds every hero unit at its current
        // position.
        Hero.ForceHomePosition();
        var heros = UnitCollection.GetUnitByType(UnitType.Hero);
        foreach (var unit in heros)
        {
            unit.ForceCurrentPosition();
        }
    }

    private void EndSceneAction()
    {
        var units = UnitCollection.GetUnitByType(UnitType.Enemy);
        foreach (var unit in units)
        {
            // Only units that are BaseEnemy instances are deactivated.
            if (unit is BaseEnemy)
            {
                unit.gameObject.SetActive(false);
            }
        }
    }

    private void CleanGrids()
    {
        resultItems = null;
        addedItems = null;

        AnimationHelper.ClearChildren(finItems.transform);
    }

    #endregion
    public void FinishLevel()
    {
        PopUpController.ClosePopUp(true);
        Statistics.AddReturnClickEvent();
        Statistics.AddFlurryEvent("FightResultButtonClick", "Button", "Return");
        InfoGameManager.current.FinishLevel(FightResult.Win, "HomeScene");
    }

    public void NextFight()
    {
        PopUpController.ClosePopUp(true);
        var curr = (short)InfoGameManager.current.LevelProgress.LevelNumber;

        Statistics.AddNextMissionClickEvent();
        Statistics.AddFlurryEvent("FightResultButtonClick", "Button", "Next");
        // Loads the scene named by _nextString as a win; the Next button is shown only when
        // CanGoNext holds.
        InfoGameManager.current.FinishLevel(FightResult.Win, _nextString);
    }

}
