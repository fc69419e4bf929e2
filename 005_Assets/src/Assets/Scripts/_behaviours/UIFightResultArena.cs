/*
 * Arena end-of-fight screen built on BaseFightResult, without a reward grid. ShowResult pins
 * heroes, hides enemies, fills the statistics, and chooses victory or defeat visuals and sounds
 * from info.win before submitting results. ShowFinishResult then counts the arena point change up
 * in the revive label. FinishLevel returns home as a win or a loss from the stored info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obravel.Logger;
using Common;

public class UIFightResultArena : BaseFightResult
{
    public UILabel resultLabel;
    [SerializeField]
    private UISprite _spriteTop;

    [SerializeField]
    private Transform _victoryParticlesRoot;

    [SerializeField]
    private BloodGenerator _bloodGenerator;

    [SerializeField]
    private GameObject _particleDefeat;

    #region public implements

    public void ShowResultWithDelay(FightResultInfo info)
    {
        StartCoroutine("ShowResult", info);
    }
    #endregion

    #region private implements

    private IEnumerator ShowResult(FightResultInfo info)
    {

        TimeScaleManager.Pause(false);
        StopAction();

        EffectsManager.instance.FadeOutMusic(.8f);

        // SetInfo stores info in _info, which FinishLevel later reads, so ShowResult must run
        // before FinishLevel.
        SetInfo(info);

        EndSceneAction();
        if (info.win)
        {
            resultLabel.text = Language.Get("FightResult.Victory", "Screens");
            _victoryParticlesRoot.gameObject.SetActive(true);
            EffectsManager.instance.PlaySFX("VictoryMenuSFX");
        }
        else
        {
            _particleDefeat.SetActive(true);
            EffectsManager.instance.PlaySFX("DefeatMenuSFX");
            resultLabel.text = Language.Get("FightResult.Defeat", "Screens");
            // On defeat the top sprite switches to the defeat ribbon.
            _spriteTop.spriteName = "defeat_ribbon";
        }

        EffectsManager.instance.FadeOutMusic(1f);
        
        InfoGameManager.current.SubmitResults();
        yield return null;
    }

    public void FailedSendResult()
    {
        
    }

    public void ShowFinishResult(short arenaPoint)
    {
        // Started by name, so the string must match ShowArenaPoint.
        StartCoroutine("ShowArenaPoint", arenaPoint);
    }

    /// <summary>
    /// Counts from 1 up to the absolute value with the sign in front, one step every 0.05 scaled
    /// seconds; for -3 the label shows -1, -2, then -3 over 0.15 seconds. For 0 the label is left
    /// unchanged.
    /// </summary>
    IEnumerator ShowArenaPoint(int k)
    {
        var i = 0;
        var sign = k < 0 ? "-" : "+";
        while (i < Math.Abs(k))
        {
            i++;
            reviveLabel.text = string.Format("{0}{1}", sign, i);
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void StopAction()
    {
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
        InfoGameManager.current.FinishLevel(_info.win ? FightResult.Win : FightResult.Lost, "HomeScene"); 
    }
}
