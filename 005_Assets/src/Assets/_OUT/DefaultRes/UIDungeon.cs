/*
 * Fills the dungeon mission popup and handles its locked state. Init shows the level, picks the
 * swamp or desert image, and shows the locked view while the dungeon waits for its next start. The
 * locked view runs a once-a-second countdown that restores the normal view when it ends. Paying to
 * unlock asks for confirmation and sends an unlock request. On success it stores the new dungeon
 * progress and shows the normal view; on failure it shows an error that returns to the home scene.
 */
using UnityEngine;
using System.Collections;
using static CustomNetwork;
using Common;
using Common.Types;
using CodeStage.AntiCheat.ObscuredTypes;
using Obravel.Common;

public class UIDungeon : MonoBehaviour
{
    public UILabel dungeonLevel;
    public UISlider progressBar;
    public UILabel progressLabel;
    public GameObject mainBlock;
    public GameObject unlockBlock;
    public EmoticonsLabel costLabel;
    public UITexture image;
    
    /// <summary>
    /// Owning popup; its start and cancel buttons are hidden while locked, and StartDungeon
    /// forwards to its OnStart.
    /// </summary>
    private MissionDetailsDungeon mission;

    public void Init(MissionDetailsDungeon details)
    {
        mission = details;

        dungeonLevel.text = Language.GetFormatted("Screens:Dungeon.Level", LevelDungeonGameManager.LevelNumber);

        // Locked while now is before NextStartTime plus TimeDelay.
        ShowUnlockElements(LevelDungeonGameManager.TimeDelay + LevelDungeonGameManager.NextStartTime > CustomDate.Now);

        string name = LevelDungeonGameManager.CurrentType == DungeonType.Swamp ? "swamp_dungeon" : "desert_dungeon";
        
        image.mainTexture = Resources.Load(name, typeof(Texture2D)) as Texture2D;
        image.MakePixelPerfect();
    }

    /// <summary>
    /// True shows the locked view, hiding start, cancel and the main block, and starts the
    /// countdown; false restores the normal view.
    /// </summary>
    private void ShowUnlockElements(bool unlock)
    {
        mission.cancelButton.SetActive(!unlock);
        mission.startButton.SetActive(!unlock);

        unlockBlock.SetActive(unlock);
        mainBlock.SetActive(!unlock);

        if (unlock)
        {
            // Started by name so OnUnlock can stop it with StopCoroutine by the same name.
            StartCoroutine("CountdownRevive");
        }
    }

    private void StartDungeon()
    {
        mission.OnStart();
    }

    IEnumerator CountdownRevive()
    {
        float delay = LevelDungeonGameManager.TimeDelay;
        int currentTime = CustomDate.Now;
        int endTime = LevelDungeonGameManager.NextStartTime;
        // The bar fills over the delay ending at NextStartTime: delay 3600, end 10000 and now 8200
        // give start 6400 and (8200 - 6400) / 3600 = 0.5.
        int startTime = endTime - LevelDungeonGameManager.TimeDelay;

        // WaitForSeconds uses scaled time, so a paused time scale would stall this loop.
        TimeScaleManager.Pause(false);
        // Refreshes once a second until now passes endTime, then returns to the normal view.
        while (currentTime <= endTime)
        {
            progressLabel.text = TimeHelper.GetTimeFormatted(endTime, TimeIntervals.Hour, false, " ");
            progressBar.sliderValue = (float)(currentTime - startTime) / delay;
            costLabel.text = Language.GetFormatted("Screens:Dungeon.Lock.Text", LevelDungeonGameManager.RestartPrice.ToPriceStr());

            yield return new WaitForSeconds(1);

            currentTime = CustomDate.Now;
        }

        ShowUnlockElements(false);
    }
    
    private void OnUnlock()
    {
        EffectsManager.instance.StopSound();

        // If the funds cover the restart price, a confirmation is shown whose OK sends the unlock
        // request for the current dungeon type; otherwise the countdown is stopped. The lambda
        // passed in restarts the countdown.
        if(AlertManager.CheckPrice( AccountState.UserInfo.Funds, LevelDungeonGameManager.RestartPrice, () => StartCoroutine("CountdownRevive")))
        {
            DelegateButton.ButtonAction yes = delegate
            {
                AlertManager.HideAlert();
                Operations.UnlockTheDungeonOp.SendRequest(OnDungeonUnlockResponse, new Common.Operations.RequestAndResponse.UnlockTheDungeonRequest((byte)LevelDungeonGameManager.CurrentType), OnDungeonUnlockFail);
            };

            DelegateButton.ButtonAction no = delegate
            {
                AlertManager.HideAlert();
            };

            AlertManager.ShowAlert(
                Language.Get("Screens:Menu.ExitMission.Title"),
                Language.GetFormatted("Screens:Dungeon.Unlock.Message", LevelDungeonGameManager.LevelNumber, LevelDungeonGameManager.RestartPrice.ToPriceStr()),
                new[] { yes, no },
                new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") },
                OnClickSound.SoundType.Click
            );

            Statistics.AddEntrance((LevelProgressType)((LevelDungeonGameManager.CurrentType == DungeonType.Swamp ? -101 : -100)), LevelDungeonGameManager.LevelNumber, LevelDungeonGameManager.RestartPrice);
        }
        else
        {
            StopCoroutine("CountdownRevive");
        }
    }

    private void OnDungeonUnlockFail(short returnCode)
    {
        AlertManager.HideAlert();
        
        SceneLoader.HideIfLoadingComplete();

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock the dungeon failed {0}.", returnCode);

        // The alert's button loads the home scene.
        AlertManager.ShowAlert(Language.Get("Errors:DungeonUnlock.Title"), Language.GetFormatted("Errors:DungeonUnlock.Message", returnCode), ()=> SceneLoader.LoadScene("HomeScene", true), OnClickSound.SoundType.Click);
    }

    private void OnLeaveClick()
    {
        PopUpController.ClosePopUp();
    }

    private void OnDungeonUnlockResponse(Common.Operations.RequestAndResponse.UnlockTheDungeonResponse response)
    {
        AlertManager.HideAlert();
        
        SceneLoader.HideIfLoadingComplete();

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock the dungeon");
        // Progress is replaced with the server's dungeon info before the normal view returns.
        LevelDungeonGameManager.Progress = Common.Helpers.DungeonLevelHelper.GetDungeonInfo(response.DungeonInfo);

        ShowUnlockElements(false);
    }
}
