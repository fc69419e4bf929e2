/*
 * Defeat screen built on BaseFightResult. ShowResult records the loss, lists looted bags and
 * resources without experience, fills the statistics and plays the defeat audio. After one real
 * second it starts the blood and particle effects and submits the results. FinishLevel closes the
 * popup and returns to HomeScene as a loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obravel.Logger;
using Log = Obravel.Logger.Log;
using Common;

public class UIFightDefeat : BaseFightResult 
{
    public UILabel resultLabel;
    public GameObject leftItemsButton;
    public GameObject rightItemsButton;
    public UILabel itemsLabel;

    public BloodGenerator bloodGenerator;
    public Transform defeatParticlesRoot;

    private float pauseTime = 0.95f;

    #region public implements

    public void ShowResultWithDelay(FightResultInfo info)
    {
        // The coroutine is started by name, so the string must match the ShowResult method.
        StartCoroutine("ShowResult", info);
    }
    #endregion

    #region private implements
    
    private IEnumerator ShowResult(FightResultInfo info)
    {
        TimeScaleManager.Pause(false);
        AccountState.LastMissionFightResult = FightResult.Lost;
        AccountState.singlePlayerFinished = AccountState.isSinglePlayer || AccountState.isDungeon;
        // defaultItems must be created before AddFinalItems, which appends every tile to it.
        defaultItems = new List<ResultItem>();
        // Zeroing looted experience first keeps both the xp tile and the experience statistics
        // events out of a defeat.
        InfoGameManager.current.LevelProgress.LootedExp = 0;
        AddFinalItems();
        SetInfo(info);
        TimeScaleManager.Pause(true);
        resultLabel.text = Language.Get("FightResult.Defeat","Screens");
        gameObject.SetActive(true);
        if (AccountState.isRaid)
        {
            Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.Dead, "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
        }
        
        EffectsManager.instance.StopSound();
        EffectsManager.instance.FadeOutMusic(1f);
        EffectsManager.instance.PlaySFX("DefeatMenuSFX");

        TimeScaleManager.Pause(false);

        yield return StartCoroutine(AnimationHelper.WaitRealTime(1));

        defeatParticlesRoot.gameObject.SetActive(true);
        bloodGenerator.StartBlood();

        if (defaultItems != null)
        {
            // The scroll arrows appear only when more than five tiles were added.
            leftItemsButton.SetActive(defaultItems.Count > 5);
            rightItemsButton.SetActive(defaultItems.Count > 5);
        }
        itemsLabel.text = Language.Get("Screens:FightResult.LostItem");
        InfoGameManager.current.SubmitResults();
    }	
		
    #endregion

    public void FinishLevel()
    {
        PopUpController.ClosePopUp(true);
        InfoGameManager.current.FinishLevel(FightResult.Lost, "HomeScene");
    }
}
