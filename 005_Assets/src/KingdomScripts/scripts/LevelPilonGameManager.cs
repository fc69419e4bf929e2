/*
 * Turns a pylon's death into a defeat sequence: time slows, the camera flies to the pylon, and 0.4
 * s after arrival an OnDefeat notification is posted. ShowDefeat then offers a revive screen in
 * ObeliskRestore mode instead of the base defeat. ReviveParty returns the camera to the hero,
 * restores the saved time mode once it arrives, and revives every Pilon unit. isPilonDestroyed and
 * IsGameOverMode together keep the sequence from running twice.
 */
using UnityEngine;
using Obravel.Logger;

public class LevelPilonGameManager : BaseGameManager
{
    public PilonSpawner pilonSpawner;

    /// <summary>
    /// Set on the first pylon death and cleared on revive; it selects the revive screen in
    /// ShowDefeat.
    /// </summary>
    private bool isPilonDestroyed = false;

    private CameraFollowTargets cameraFollow;
    private TimeScaleManager.TimeMode timeMode;

    protected override void Init()
    {
        base.Init();

        cameraFollow = Camera.main.GetComponent<CameraFollowTargets>();
        pilonSpawner.onEnemyDied = OnPilonDied;
    }

    void OnPilonDied(BaseEnemy pilon)
    {
        // Only the first Pilon death counts; later ones, and deaths while IsGameOverMode is
        // already set, are ignored.
        if (pilon != null && pilon is Pilon && !LevelProgress.IsGameOverMode && !isPilonDestroyed)
        {
            isPilonDestroyed = true;
            LevelProgress.IsGameOverMode = true;

            // Saved so ReviveParty can restore the time mode that was active before the slowdown.
            timeMode = TimeScaleManager.Mode;
            TimeScaleManager.Mode = TimeScaleManager.TimeMode.VerySlow;
            
            cameraFollow.speed = 50;
            cameraFollow.SetTarget(pilon.transform, false);
            cameraFollow.offFollowing = true;
	        // The callback clears itself so it fires once; Invoke finds GameOverPost by name, so
	        // renaming that method breaks the delay.
	        cameraFollow.onTargetAchieved = () => { cameraFollow.onTargetAchieved = null; Invoke("GameOverPost", 0.4f); };
        }
    }

	private void GameOverPost()
	{
		// The flag is cleared before posting, otherwise ShowDefeat would reject the notification
		// as unexpected.
		LevelProgress.IsGameOverMode = false;
		DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnDefeat);
	}
	
	protected override void ShowDefeat(NotificationCenter.Notification notification)
    {
        if (LevelProgress.IsGameOverMode)
        {
            // A defeat arriving while the pylon sequence holds IsGameOverMode is logged and
            // dropped.
            Log.w($"Not expected defeat with notification: {notification.name}, is game over: {LevelProgress.IsGameOverMode}");
            return;
        }

        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

        if (isPilonDestroyed)
        {
            LevelProgress.IsGameOverMode = true;
            // Play time is measured from the level statistics start time, in whole seconds.
            LevelProgress.TimePlay = (int)(Time.time - LevelStatistics.StartTime);

            FightResultInfo fri =  new FightResultInfo(LevelStatistics);
            fri.mode = FightResultInfo.Mode.ObeliskRestore;
            fri.win = false;

            UIManager.Instance.ShowFightRevive(fri);
        }
        else
        {
            base.ShowDefeat(notification);
        }
    }

    public override void ReviveParty(bool freeRevive = false)
    {
        // The final state after this block is speed 4 with offFollowing true, flying back to the
        // hero.
        if (isPilonDestroyed)
        {
            isPilonDestroyed = false;
            cameraFollow.speed = 50;
            cameraFollow.offFollowing = false;
            cameraFollow.onTargetAchieved = () =>
                {
                    cameraFollow.onTargetAchieved = null;
                    cameraFollow.offFollowing = false;
                    TimeScaleManager.Mode = timeMode;
                };
            cameraFollow.SetTarget(Hero.instance.transform, false);
            cameraFollow.offFollowing = true;
            cameraFollow.speed = 4f;
        }

        base.ReviveParty(freeRevive);

        
        // Runs after the base revive, and every unit of type Pilon that is a Pilon is revived.
        foreach(var unit in UnitCollection.GetUnitByType(UnitType.Pilon))
        {
            if (unit is Pilon)
                ((Pilon)unit).Revive();
        }

    }

    public void OnLastAreaEntered()
    {
        // Uses the base enemySpawner, not the pylon spawner, and shortens a wave spawner's delay
        // to 0.2 s before spawning.
        if (enemySpawner is WaveEnemySpawner)
            ((WaveEnemySpawner)enemySpawner).delaySpawn = 0.2f;

        enemySpawner.SpawnAllEnemies();
    }
}
