/*
 * Loads a ranking list from the server in pages and fills a scrollable NGUI grid with RatingItem
 * rows. The rating type and period select the list, and changing either sends a fresh request from
 * offset zero. ExpandList requests the next page, starting from the number of rows already shown.
 * One response handler serves both cases and uses lastListAction to decide whether to scroll back
 * to the top.
 */
using System.Collections.Generic;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using UnityEngine;
using Common.Types;

public class RatingController : MonoBehaviour
{
    /// <summary>
    /// Rows shown per page. Each request asks for one more row, so that extra row reveals whether
    /// another page exists.
    /// </summary>
    public const int blockSize = 10; 

    public enum RatingPeriod
    {
        Daily,
        AllTime
    }

    enum ListAction
    {
        Reset,
        Expand
    }

    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    
    public GameObject itemPrefab;
    public GameObject expandButton;

    public UILabel emptyListLabel;

    RatingType ratingType;
     RatingPeriod ratingPeriod;

    /// <summary>
    /// Count of rows shown so far. It is both the offset of the next page and the rank given to the
    /// next row.
    /// </summary>
    byte number = 0; // item order

    ListAction lastListAction;

    public void SetRatingType(RatingType type)
    {
        ratingType = type;
        UpdateList();
    }

    public void SetPeriod(RatingPeriod period)
    {
        if (period != ratingPeriod)
        {
            ratingPeriod = period;
            ClearList();
            dragPanel.ResetPosition();
            UpdateList();
        }
    }

    /// <summary>
    /// Deactivates every child of the grid but destroys all except the expand button, which lives
    /// in the same grid and is reused.
    /// </summary>
    void ClearList()
    {
        foreach (Transform child in listContents.gameObject.transform)
        {
            child.gameObject.SetActive(false);
            if (child.gameObject != expandButton)
            {
                Destroy(child.gameObject);
            }
        }
        
        emptyListLabel.gameObject.SetActive(false);
    }

    void UpdateList()
    {
        lastListAction = ListAction.Reset;

        number = 0;
        
        AlertManager.ShowLoadingAlert();
        Operations.RatingListOp.SendRequest(OnRatingResponse, new RatingListRequest((byte)ratingType, (byte)ratingPeriod, number, (byte)(blockSize + 1)), OnRatingResponseFail);
    }

    void OnRatingResponseFail(short returnCode)
    {
        AlertManager.HideAlert();
        AlertManager.ShowAlert("Rating failed", "Failed to get rating: " + returnCode);
    }

    public void ExpandList()
    {
        lastListAction = ListAction.Expand;
        AlertManager.ShowLoadingAlert();
        Operations.RatingListOp.SendRequest(OnRatingResponse, new RatingListRequest((byte)ratingType, (byte)ratingPeriod, number, (byte)(blockSize + 1)), OnRatingResponseFail);
    }

    void OnRatingResponse(RatingListResponse response)
    {
        AlertManager.HideAlert();

        List<Dictionary<byte, object>> ratings = response.Ratings;

        Log.i("Received " + ratings.Count + " ratings.");

        for (int i = 0; i < blockSize && i < ratings.Count; i++)
        {
            RatingResponseData ratingData = RatingResponseData.Deserialize(ratings[i]);

            Log.i("User id {0}, name: {1}, value: {2}.", ratingData.UserId, ratingData.PartyName, ratingData.Value);

            GameObject item = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            item.GetComponentInChildren<RatingItem>().SetRatingData(ratingData, ++number);
            item.name = "_item_" + string.Format("{0:000}", number);

        }

        // Expand is offered only if the server returned the extra row and fewer than 100 rows are
        // shown. Example: a reply of 11 rows gives 10 items, number becomes 10 and the button
        // shows; a following reply of 7 makes number 17 and hides the button.
        bool moreListToLoad = ratings.Count > blockSize && number < 100;

        expandButton.SetActive(moreListToLoad);
        emptyListLabel.gameObject.SetActive(number == 0);


        listContents.Reposition();

        // Only a fresh list scrolls back to the top; an expanded list keeps the current scroll
        // position.
        if (lastListAction == ListAction.Reset)
        {
            dragPanel.ResetPosition();
        }
    }
}
