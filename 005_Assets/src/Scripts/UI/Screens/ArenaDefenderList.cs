/*
 * Shows single-arena defenders fetched from the server, with a second tab for the single-arena
 * event's details. Open sends the request, and the response handler fills the grid with one row
 * per returned user. ShowTab switches tabs: it rebuilds the list for Battle, or opens the event
 * details, loading events through MessageService first when none are cached. CloseScreen drops the
 * event-load subscription so a late callback does not reach this screen.
 */
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using Common.Operations;
using Obravel.Operations.CustomOperations;

public class ArenaDefenderList : UIScreen
{
    public enum TapId
    {
        Battle,
        EventDatail
    }

    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    public UnityEngine.GameObject itemPrefab;
    public UILabel emptyListLabel;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _container;
    /// <summary>
    /// Starts as Battle to match the list Open loads, so ShowTab(Battle) before any switch returns
    /// without reloading.
    /// </summary>
    private ArenaDefenderList.TapId _ratingPeriod = ArenaDefenderList.TapId.Battle;
    [UnityEngine.SerializeField]
    private EventDetails _eventDetails;
    /// <summary>
    /// Becomes false only after a single-arena event has been opened in the details panel; if no
    /// such event exists it stays true and later switches try again.
    /// </summary>
    private bool needUpdateEventData = true;

    public override void Open(object[] param)
    {
        // The request completes asynchronously, so the empty label is hidden before any rows
        // arrive; the parameters are not used.
        UpdateList();
        emptyListLabel.gameObject.SetActive(false);
    }

    public override void CloseScreen()
    {
        base.CloseScreen();
        MessageService.Instance.newsAndEventsDelegate -= ShowEventDetails;
    }

    public void ShowTab(ArenaDefenderList.TapId period)
    {
        if (period == this._ratingPeriod)
            return;
        this._container.SetActive(false);
        this._eventDetails.gameObject.SetActive(false);
        this._ratingPeriod = period;
        if (period == ArenaDefenderList.TapId.Battle)
        {
            this.ClearList();
            this.UpdateList();
        }
        else
        {
            if (!this.needUpdateEventData)
            {
                this._eventDetails.gameObject.SetActive(true);
            }
            else
            {
                // With no cached events, ShowEventDetails runs as the delegate once loading
                // finishes; otherwise it runs at once on the cached list.
                if (MessageService.Instance.Events.Count == 0)
                {
                    MessageService.Instance.newsAndEventsDelegate += ShowEventDetails;
                    MessageService.Instance.LoadNewsAndEvents(true);
                }
                else
                    this.ShowEventDetails();
            }
        }
    }

    private void ClearList()
    {
        foreach (UnityEngine.Transform transform in this.listContents.gameObject.transform)
            UnityEngine.Object.Destroy(transform.gameObject);
    }

    private void UpdateList()
    {
        // The alert stays up until the response or fail handler hides it; 30 is passed as its
        // timeout.
        AlertManager.ShowLoadingAlert((OnLoadingTimeoutDelegate)null, 30);
        Operations.GetSingleArenaHeroesOp.SendRequest(new OperationResponseHandler<GetSingleArenaHeroesResponse>(this.OnGetSingleArenaHeroesResponse), new GetSingleArenaHeroesRequest(), new FailCallback(this.OnGetSingleArenaHeroesResponseFail));
    }

    private void ShowEventDetails()
    {
        // Unsubscribes first so a load triggers this handler once, and a direct call leaves no
        // stale subscription.
        MessageService.Instance.newsAndEventsDelegate -= this.ShowEventDetails;
        foreach (GameEventResponseData @event in MessageService.Instance.Events)
        {
            if (@event.GameEventType == Common.Types.GameEventType.SingleArena)
            {
                this._eventDetails.gameObject.SetActive(true);
                this.needUpdateEventData = false;
                this._eventDetails.Open(new object[1] {(object) @event});
                break;
            }
        }
    }

    private void OnGetSingleArenaHeroesResponseFail(short returnCode)
    {
        // The loading alert is hidden before the error message appears; the short return code is
        // cast to the error enum.
        AlertManager.HideAlert();
        AlertManager.ShowConnectErrorMessage((Common.Operations.CustomErrorCode) returnCode, (DelegateButton.ButtonAction) null);
    }

    private int SortByRaiting(SingleArenaUserDTO a, SingleArenaUserDTO b)
    {
        if (a.Rank > b.Rank)
            return 1;
        return a.Rank == b.Rank ? 0 : -1;
    }

    private void OnGetSingleArenaHeroesResponse(GetSingleArenaHeroesResponse response)
    {
        this._container.SetActive(true);
        AlertManager.HideAlert();
        List<SingleArenaUserDTO> list = new List<SingleArenaUserDTO>();
        list.AddRange((IEnumerable<SingleArenaUserDTO>) response.SingleArenaUserDTOs);
        this.dragPanel.ResetPosition();
        this.listContents.Reposition();
        int index = 0;
        foreach (SingleArenaUserDTO arg in list)
        {
            UnityEngine.GameObject row = NGUITools.AddChild(this.listContents.gameObject, this.itemPrefab);
            row.GetComponentInChildren<ArenaDefItem>().SetData(arg);
            // Three-digit zero padding names index 7 "_item_007" and index 12 "_item_012", so the
            // names compare as text in list order for up to 1000 rows.
            row.name = "_item_" + string.Format("{0:000}", index);
            ++index;
        }
        this.dragPanel.ResetPosition();
        this.listContents.Reposition();
    }
}
