/*
 * Game manager for the offline tutorial scene. Awake resets global state: network off,
 * notification observers cleared, time running at normal speed, this object set as the current
 * manager, and one health potion. Start creates a fresh AxeMan hero with id 0, makes it leader,
 * spawns it and points the camera at it. It then wires up the enemy spawner, shows the level title
 * and subscribes to potion notifications. After that it hands control to TutorialScript.Init and
 * only then marks itself initialized. The enemy-death handlers are left empty, so deaths and a
 * cleared spawner do nothing here.
 */
using UnityEngine;


[System.Serializable]
public class TutorialGameManager : BaseGameManager
{
    private TutorialScript tutorial;

    public int healthPotionsUsed { get { return LevelStatistics.HpPotionUsed; } }

    protected override void Awake()
    {
        AccountState.isNetwork = false;
        // Clean runs in Awake, before Start registers this manager's own potion observer.
        DelegateNotificationCenter.DefaultCenter.Clean();
        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
        InfoGameManager.current = this;

        // The tutorial player always starts with exactly one health potion.
        AccountState.UserInfo.HealthPotions = 1;
    }

    protected override void Start()
    {
        //  hero
        HeroView view = HeroData.CreateNewHero(0, Common.Types.HeroType.AxeMan);
        AccountState.UpdateHero(view);
        AccountState.SetLeader(view.Id);
        GameObject heroObject = InstantiateHero(view.Type);
        // The party is emptied before SetHero, so the new AxeMan is its only member.
        Hero.party.Clear();
        Hero.SetHero(heroObject.GetComponent<BaseUnitCharacter>(), view);

        //  camera
        CameraFollowTargets camera = Camera.main.GetComponent<CameraFollowTargets>();
        camera.target = Hero.Unit.transform;
        camera.MoveCameraToTarget(true);

        //  enemys
        if (enemySpawner)
        {
            enemySpawner.onAllEnemiesDied = () => OnAllEnemiesDied();
            // A spawner without a collider spawns all its enemies at once. One with a collider is
            // not spawned here.
            if (enemySpawner.collider == null)
            {
                enemySpawner.SpawnAllEnemies();
            }
        }

        //  notification about start
        if (details != null)
        {
            UIManager.Instance.ShowNotification(details.Title);
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Details are not set for scene: {0}.", Application.loadedLevelName);
        }

        //  delegates
        DelegateNotificationCenter.DefaultCenter.AddObserver(new DelegateCallback(this.OnRestoreHealth), DelegateNotificationCenter.NotificationID.OnChangeHealPotion);
        if (InfoGameManager.onHeroInitialized != null)
        {
            InfoGameManager.onHeroInitialized(Hero.Unit);
        }

        //  tutorial
        tutorial = GetComponent<TutorialScript>();
        // Must come after the hero and camera setup, because Init reads Hero.Unit and
        // Hero.instance.heroView. Init requires this object to carry a TutorialScript.
        tutorial.Init();

        initialized = true;
	}

    protected override void OnAnyEnemyDeath(NotificationCenter.Notification notification)
    {
    }

    protected override void OnAllEnemiesDied() { }

    protected override void OnApplicationPause(bool sleep)
    {
        // The pause menu opens only when the app goes to sleep and no interactive view is on
        // screen.
        if (!UIManager.IsInteractiveViewVisible)
        {
            if (sleep)
            {
                PopUpController.OpenPopUp(Popups.PauseMenu, false, "GUI", true);
            }
        }
    }
}
