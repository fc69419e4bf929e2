/*
 * Drives the tower start popup. On Awake it subscribes to news-and-events updates and loads them
 * behind a loading alert. When events arrive, it picks the newest tower event and labels it
 * available or not with its finish time. Start shows the best floor and score, the entry price and
 * the player's funds, and labels the button Start or Continue. Starting checks the price and asks
 * for confirmation when no tower event is active. It then closes the popup and calls the tower
 * manager's OnHomeStart. The details button opens the event details popup.
 */
using UnityEngine;

using Common.Types;

using Common.Operations.RequestAndResponse;

using static CustomNetwork;
using Common;
using Obravel.Common;


public class UIInfinityTowerStart : MonoBehaviour 
{
    public UILabel floorClearedLabel;
    public UILabel scoreLabel;
    public UILabel availableLabel;
    public UILabel startButtonLabel;
    
	public EmoticonsLabel priceLabel;
	
	InfinityTowerGameManager towerManager;

    /// <summary>
    /// Newest tower event; stays null until events load with one, and the details button refuses to
    /// open without it.
    /// </summary>
    GameEventResponseData eventData;
	
	Common.Types.Funds enterPrice;

	/// <summary>
	/// When false, starting asks for confirmation before entering.
	/// </summary>
	bool hasActiveDarkTowerEvent;
    /// <summary>
    /// Formatted event finish time, reused in the no-event confirmation.
    /// </summary>
    string eventTime;

    protected virtual void OnEnable()
    {
        InputManager.PopupAllowEscape = false;
    }

    void Awake()
    {
        // Subscribes before loading so later updates reach this popup; when LoadNewsAndEvents
        // returns true, the handler runs at once.
        MessageService.Instance.newsAndEventsDelegate += NewsAndEventsUpdated;

        AlertManager.ShowLoadingAlert(null, 30);
        if (MessageService.Instance.LoadNewsAndEvents(true))
        {
            NewsAndEventsUpdated();
        }
    }

    void OnDestroy()
    {
        // Unsubscribes so the singleton service stops calling into the destroyed popup.
        MessageService.Instance.newsAndEventsDelegate -= NewsAndEventsUpdated;
    }

    /// <summary>
    /// Hides the loading alert and keeps the tower event with the latest Created time; with none,
    /// the labels are left as they are.
    /// </summary>
    void NewsAndEventsUpdated()
    {
        AlertManager.HideAlert();

        GameEventResponseData data = null;
        foreach (var gameEvent in MessageService.Instance.Events)
        {
            if (gameEvent.GameEventType == GameEventType.Tower)
            {
                // Strictly greater, so on equal times the first one found is kept.
                if (data == null || gameEvent.Created > data.Created)
                {
                    data = gameEvent;
                }
            }
        }

        if (data != null)
        {
            SetupEventData(data);
        }
    }

    void SetupEventData(GameEventResponseData data)
    {
        eventData = data;

        if (data.IsActive)
        {
            eventTime = TimeHelper.GetTimeFormatted(data.Finished, TimeIntervals.Hour, true, " ");
            availableLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.Available", eventTime);
            hasActiveDarkTowerEvent = true;
        }
        else
        {
            eventTime = TimeHelper.GetTimeFormatted(data.Finished, TimeIntervals.Hour, false, " ");
            availableLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.NotAvailable", eventTime);
            hasActiveDarkTowerEvent = false;
        }
    }
    
    void Start()
    {
        if (InfoGameManager.current is InfinityTowerGameManager)
        {
            towerManager = (InfinityTowerGameManager)InfoGameManager.current;
        }
		
		// A best floor of 0 labels the button Start, otherwise Continue.
		if(InfinityTowerGameManager.maxFloor == 0)
		{
			startButtonLabel.text = Language.Get("General:General.Start");
		}
		else
		{
			startButtonLabel.text = Language.Get("General:General.Continue");
		}

        floorClearedLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.FloorCleared", InfinityTowerGameManager.maxFloor);
        scoreLabel.text = " " + InfinityTowerGameManager.score;
		
		// The entry price depends on the best floor.
		enterPrice = Common.Helpers.FinishTowerLevelHelper.GetEnterFunds(InfinityTowerGameManager.maxFloor);
		
		priceLabel.text = Language.GetFormatted(
            "Screens:InfinityTower.Home.ChallengePrice", 
            enterPrice.ToPriceStr(), 
            AccountState.UserInfo.Funds.ToPriceStr());

        EffectsManager.instance.PlaySFX("OpenMenuSFX");
    }
    
	void OnStartClick()
	{
        // If the price check fails, nothing more happens here.
        if (AlertManager.CheckPrice(enterPrice))
        {
            if (hasActiveDarkTowerEvent)
            {
                StartDarkTowert();
            }
            else
            {
                DelegateButton.ButtonAction yes = delegate
                {
                    AlertManager.HideAlert();
                    StartDarkTowert();
                };

                DelegateButton.ButtonAction no = delegate
                {
                    AlertManager.HideAlert();
                };

                AlertManager.ShowAlert(
                    Language.Get("Screens:NoDarkTowerEvent.Title"),
                    Language.GetFormatted("Screens:NoDarkTowerEvent.Description", eventTime),
                    new[] { yes, no },
                    new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") },
                    OnClickSound.SoundType.Click
                );
            }
        }
	}

	/// <summary>
	/// Closes this popup before the manager sends the enter request, then logs the entrance with
	/// the price.
	/// </summary>
	private void StartDarkTowert()
    {
        PopUpController.ClosePopUp();

        towerManager.OnHomeStart();
        Statistics.AddEntrance(LevelProgressType.Tower, InfinityTowerGameManager.currentFloor, enterPrice);
	}

	void OnLeaveClick()
	{
			DelegateButton.ButtonAction yes = delegate
			{
		        AlertManager.HideAlert();
				SceneLoader.LoadScene("HomeScene", true);
			};
		
			DelegateButton.ButtonAction no = delegate
			{
				AlertManager.HideAlert();
			};

            AlertManager.ShowAlert(Language.Get("Screens:InfinityTower.Home.Alert.Title"), Language.Get("Screens:InfinityTower.Home.Alert.Description"), new[] { yes, no },
                new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") },
                OnClickSound.SoundType.Click);
	}

    void OnDetailsClick()
    {
        // Without a loaded tower event, an error alert is shown instead.
        if (eventData == null)
        {
            AlertManager.ShowAlert("Error", "Can't find Tower Event details");
            return;
        }

        PopUpController.ClosePopUp();

        EventDetails details = PopUpController.OpenPopUp(Popups.EventDetails).GetComponent<EventDetails>();
        // Raises the details popup by adding 0.06 to its anchor's vertical relative offset, then
        // records this popup as its parent.
        details.gameObject.GetComponent<UIAnchor>().relativeOffset += new Vector2(0, 0.06f);

        details.parentPopup = Popups.InfiniteTowerStart;
        details.Open(new object[] { eventData });
    }
}
