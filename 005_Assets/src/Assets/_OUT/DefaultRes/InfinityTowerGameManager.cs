/*
 * Runs an endless floor-by-floor tower mission with a 60-second timer per floor. Init sets up the
 * timer HUD, waits for the scene to load and opens the start popup, whose start action calls
 * OnHomeStart. When the server accepts entry, the floor becomes one past the best cleared, the
 * wave spawns, and the timer starts after the spawner's delay. Update advances the timer and fires
 * the timeout effect when it runs out. Clearing all enemies stops the timer and opens the
 * floor-cleared popup, whose continue action calls OnContinue for the next floor. Floor, best
 * floor, score and total time are static so those popups read them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Common;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;

public class InfinityTowerGameManager : BaseGameManager
{
    public List<int> enemyLevelPerWave = new List<int>();

	/// <summary>
	/// Static so the tower popups read and change them directly; maxFloor and score are overwritten
	/// from the server's finish response, and currentFloor is set on entry to maxFloor + 1.
	/// </summary>
	public static short maxFloor;
	public static short currentFloor;
	public static int score;
	public static float fullTime;
	

    private float floorTime = 60;
    public static float timePassed = 0;

	private TimeoutEffect timeOutEffect;
	private float delaySpawn;
	
	/// <summary>
	/// Reports floor, total run time, win flag and play time to statistics and to the server;
	/// OnFinishResponse then refreshes the best floor and score.
	/// </summary>
	public override void SendResult()
  	{
        Statistics.AddFinishLevelEvent(MissionType.InfiniteTower, currentFloor, LevelProgress.IsWin, LevelProgress.TimePlay);
		LevelProgress.WriteInfo(" InfinityTower ");
		
        Operations.FinishTowerLevelOp.SendRequest(
            OnFinishResponse, 
            new FinishTowerLevelRequest(
                InfinityTowerGameManager.currentFloor, 
                fullTime, 
                LevelProgress.IsWin, 
                LevelProgress.TimePlay
            ), 
            OnFinishFailed);
  	}

    private void OnFinishResponse(FinishTowerLevelResponse response)
    {
        Common.Helpers.FinishTowerLevelHelper.ParseTowerInfo(response.TowerInfo, out maxFloor, out score);

		ReadFinishLevelResponce(null, response.SocialShareBonus);
        AchievementMngr.FinishInfinityTower(response.TowerInfo);
    }


    /// <summary>
    /// base.Init is not called here; it runs only after the server accepts entry, in
    /// OnTowerEnterResponse.
    /// </summary>
    protected override void Init()
    {
        UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(floorTime - timePassed);
        UIManager.TheMainUI.TowerStats.Visible(true);
        UIManager.Instance.HideHud();

        timePassed = 0;
        fullTime = 0;

        StartCoroutine(WaitLoad());
    }

    /// <summary>
    /// Polls each frame until loading ends, then caches the timeout effect that Update, ReviveParty
    /// and OnAllEnemiesDied use, and opens the start popup.
    /// </summary>
    IEnumerator WaitLoad()
    {
        while (SceneLoader.IsSceneLoading)
        {
            yield return new WaitForEndOfFrame();
        }

        timeOutEffect = EffectsManager.instance.GetComponent<TimeoutEffect>();

        SceneLoader.HideIfLoadingComplete();

        PopUpController.OpenPopUp(Popups.InfiniteTowerStart);
    }

    public void OnHomeStart()
    {
        AlertManager.ShowLoadingAlert(null, 30);
        Operations.EnterTheTowerOp.SendRequest(OnTowerEnterResponse, new EnterTheTowerRequest(false), OnEnterTheTowerFail);
    }
    
    private void OnEnterTheTowerFail(short returnCode)
    {
        AlertManager.HideAlert();
        
        SceneLoader.HideIfLoadingComplete();

        // A zero code only clears the alerts; any other code shows an error whose button returns
        // to the home scene.
        if (returnCode != 0)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Enter the tower failed {0}.", returnCode);

            AlertManager.ShowAlert(Language.Get("Errors:InfiniteTowerEnter.Title"), Language.GetFormatted("Errors:InfiniteTowerEnter.Message", returnCode), () => SceneLoader.LoadScene("HomeScene", true), OnClickSound.SoundType.Click);
        }
    }

    private void OnTowerEnterResponse(EnterTheTowerResponse response)
    {
        AlertManager.HideAlert();
        
        SceneLoader.HideIfLoadingComplete();

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Enter the tower");

        // Play starts one floor past the best cleared: maxFloor 4 gives floor 5.
        currentFloor = (short)(maxFloor + 1);

        base.Init();

        // The spawner's delay is cached so the timer resets, here and in OnContinue, only once the
        // wave has had time to appear.
        delaySpawn = ((WaveEnemySpawner)enemySpawner).delaySpawn;
        enemySpawner.SpawnAllEnemies();

        LevelProgress.LootedExp = 0;

        Invoke("ResetTime", delaySpawn);

        UIManager.Instance.ShowNotification(Language.GetFormatted("Screens:InfinityTower.Floor", currentFloor), 2f);

        UpdateRewardData();

        UIManager.Instance.ShowHud();
    }
	
	public override void ReviveParty(bool freeRevive = false)
	{
		base.ReviveParty(freeRevive);
		
        // Sends ReviveCount minus one as a byte; the server's answer is only logged.
        Operations.ReviveOp.SendRequest(OnReviveResponse, new ReviveRequest((byte)(LevelProgress.ReviveCount - 1)), OnReviveFail);
		
		timeOutEffect.EndEffect();
		blinkEffectStart = false;
		UIManager.TheMainUI.TowerStats.BlinkEffect(false);
		updateTime = true;
		
		// A revive gives back 30 seconds, clamped to 0..floorTime: 50 s elapsed becomes 20, and 20
		// s becomes 0.
		timePassed = Mathf.Clamp(timePassed - 30, 0, floorTime);
		
        Hero.Unit.noobMode = false;
	}
	
    private void OnReviveFail(short returnCode)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Sync revive failed with code {0}", returnCode);
    }

    private void OnReviveResponse(ReviveResponse response)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Sync revive success");
    }
	
	/// <summary>
	/// True while the floor timer runs: set by ResetTime and ReviveParty, cleared on timeout or
	/// when the floor is cleared.
	/// </summary>
	bool updateTime;
	bool blinkEffectStart = false;
	void Update()
	{
		if(updateTime)
		{
			timePassed += Time.deltaTime;
            fullTime += Time.deltaTime;

            UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(floorTime - timePassed);

			if (floorTime - timePassed < 10 && !blinkEffectStart)
			{
				blinkEffectStart = true;
				UIManager.TheMainUI.TowerStats.BlinkEffect(true);
			}
			
            // Time runs out when TimePressure reaches 1, that is timePassed ≥ floorTime; the timer
            // then stays stopped until a revive restarts it.
            if (TimePressure >= 1)
            {
				timeOutEffect.StartEffect();
				updateTime = false;
            }
		}
	}

    protected override void OnAllEnemiesDied() 
	{
		// If the timer is already stopped, as after a timeout, the timeout effect is ended before
		// the cleared popup opens 3 seconds later.
		if(!updateTime)
		{
			timeOutEffect.EndEffect();
		}
		
		updateTime = false;
		Invoke("ShowFloorPopup", 3);
	}
	
	void ShowFloorPopup()
	{
        PopUpController.OpenPopUp(Popups.InfiniteTowerFloorClear, false, "GUI", true);
		EffectsManager.instance.PlaySFX("HurraySFX");
	}

    /// <summary>
    /// Called by the floor-cleared popup after it increments currentFloor: respawns the wave,
    /// unpauses time, resets the blink and the 60-second label, and recomputes the reward.
    /// </summary>
    public void OnContinue()
    {
        Invoke("ResetTime", delaySpawn);

        enemySpawner.SpawnAllEnemies();

        UIManager.Instance.ShowNotification(Language.GetFormatted("Screens:InfinityTower.Floor", currentFloor), 2f);
        TimeScaleManager.Pause(false);

        // fix blink effect
        UIManager.TheMainUI.TowerStats.BlinkEffect(false);
        UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(60);

        UpdateRewardData();
    }

    /// <summary>
    /// Computes the reward for floors maxFloor + 1 through currentFloor into the looted gold and
    /// score; the local score hides the static field, which stays unchanged.
    /// </summary>
    public void UpdateRewardData()
    {
        Common.Types.Funds rewardFunds;
        int score;

        Common.Helpers.FinishTowerLevelHelper.GetReward(
            (short)(maxFloor + 1), 
            currentFloor, 
            out rewardFunds, 
            out score, true);

        LevelProgress.LootedGold = (short)rewardFunds.Gold;
        LevelProgress.LootedScore = score;
    }
    
    float TimePressure
    {
      // Lerp clamps to 0..1, so 30 of 60 seconds gives 0.5 and any overrun stays at 1.
      get {return Mathf.Lerp(0, 1, timePassed / floorTime);}
    }

	void ResetTime()
	{
		updateTime = true;
		timePassed = 0;
	}
}
