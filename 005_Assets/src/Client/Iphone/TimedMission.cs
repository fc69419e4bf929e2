/*
 * Counts down a mission time limit shown in the tower stats UI. The countdown starts when the
 * intro dialog ends and stops when the mission ends or an OnAddExp notification arrives. When time
 * runs out it stops counting and starts the timeout effect. Revive gives back time and restarts
 * the countdown. instance points to the live object and is cleared on destroy.
 */
using UnityEngine;

public class TimedMission : DialogController
{
    public static TimedMission instance = null;
    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnAddExp, OnAddExp);
        instance = null;
    }

    void Start()
    {
        DelegateNotificationCenter.DefaultCenter.AddObserver( OnAddExp, DelegateNotificationCenter.NotificationID.OnAddExp );
    }
    
    protected override void OnEndDialogAdditionalAction()
    {
        base.OnEndDialogAdditionalAction();

        // Shows the raw seconds until the first Update replaces them with formatted time.
        UIManager.TheMainUI.TowerStats.timeLabel.text = missionTime.ToString();
        UIManager.TheMainUI.TowerStats.Visible( true );
        updateTime = true;
    }


    void Update()
    {
        if(InfoGameManager.current.LevelProgress.IsMisionEnded)
        {
            StopTimer();
        }
        else
        {
            if(updateTime)
            {
                // Time.deltaTime follows the time scale, so pausing the game also pauses the
                // countdown.
                timePassed += Time.deltaTime;
            
                // Expiry fires once because updateTime is cleared; the label then stays at 0.
                if(timePassed > missionTime)
                {
                    updateTime = false;
                    EffectsManager.instance.PauseLoopedSFX("Ticking");
                    Effect.StartEffect();
                }

                UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(Mathf.Max(0, missionTime - timePassed));
            
                // Below 10 s left, the label blinks and the ticking loop plays, once per
                // countdown.
                if(missionTime - timePassed < 10 && !blinkEffectStart)
                {
                    blinkEffectStart = true;
                    UIManager.TheMainUI.TowerStats.BlinkEffect(true);
                    EffectsManager.instance.PlayLoopedSFX("Ticking");
                }
            }
        }
    }
    
    public void Revive()
    {
        if(blinkEffectStart)
        {
            EffectsManager.instance.PauseLoopedSFX("Ticking");
        }
        Effect.EndEffect();
        // Example: with 470 of 480 s used, the value becomes 440 and leaves 40 s, so blinking
        // starts again under 10 s. The clamp keeps the value within 0..missionTime.
        timePassed = Mathf.Clamp(timePassed - reviveBonusTime, 0, missionTime);
        updateTime = true;
        blinkEffectStart = false;
        UIManager.TheMainUI.TowerStats.BlinkEffect(false);
    }
    
    public void OnAddExp(NotificationCenter.Notification notification = null)
    {
        StopTimer();
    }
    
    public static TimeoutEffect Effect
    {
        get
        {
            return EffectsManager.instance.GetComponent<TimeoutEffect>(); 
        }
    }
    
    void StopTimer()
    {
        updateTime = false;
        UIManager.TheMainUI.TowerStats.Visible( false );
    }
    
    /// <summary>
    /// In seconds; 480 is eight minutes.
    /// </summary>
    public float missionTime = 480;
    float timePassed = 0;
    bool updateTime = false;
    bool blinkEffectStart = false;
    
    public const float reviveBonusTime = 30;
}
