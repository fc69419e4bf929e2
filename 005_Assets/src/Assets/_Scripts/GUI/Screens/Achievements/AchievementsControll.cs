/*
 * Fills the achievements screen from the Xbox achievement list passed to Open, listing earned ones
 * first, once a server achievements request returns. Open subscribes to the Xbox fetch event and
 * sends the request, and the response handler builds one item per achievement. A later fetch event
 * refreshes every built item from the manager's data and unsubscribes. CloseScreen also
 * unsubscribes and hides the HUD.
 */
using System.Collections.Generic;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;
using Common.Types;
using PelviMex.Xbox;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;

public class AchievementsControll : UIScreen
{
    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    public UnityEngine.GameObject itemPrefab;

    private List<XboxUnityManager.XBOXAchievement> achievents;
    private List<AchievementItem> _items = new List<AchievementItem>();
 
    public override void Open(params object[] param)
    {
        dragPanel.ResetPosition();
        // param[0] must be a list of Xbox achievements; it is iterated when the server responds.
        achievents = (List<XboxUnityManager.XBOXAchievement>)param[0];
        XboxUnityManager.OnFetchedXboxAchievements +=OnFetchedXboxAchievements;

        // Combines five rating flags so that all these categories are requested in one call.
        RatingFlagType type = RatingFlagType.MobKillers | 
                              RatingFlagType.BossKillers |
                              RatingFlagType.DragonKillers |
                              RatingFlagType.NazgulKillers |
                              RatingFlagType.TeethMiners;

        Operations.AchievementsOp.SendRequest(OnCompleteAchievement, new AchievementsRequest(type), OnFail);
    }
    
    private void OnFetchedXboxAchievements(List<XboxUnityManager.XBOXAchievement> obj)
    {
        if (XboxUnityManager.OnFetchedXboxAchievements != null)
        {
            XboxUnityManager.OnFetchedXboxAchievements -= OnFetchedXboxAchievements;
        }
        RefreshAchievement();
    }

    private void RefreshAchievement()
    {
        foreach (var item in _items)
        {
            item.SetData(XboxUnityManager.GetAchievementById(item.Id));
        }
        // Toggling the grid object off and on re-runs OnDisable and OnEnable on it and its
        // children.
        listContents.gameObject.SetActive(false);
        listContents.gameObject.SetActive(true);
    }

    public override void CloseScreen()
    {
        if (XboxUnityManager.OnFetchedXboxAchievements != null)
        {
            XboxUnityManager.OnFetchedXboxAchievements -= OnFetchedXboxAchievements;
        }
        base.CloseScreen();
        UIManager.Instance.HideHud();
    }

    private void OnCompleteAchievement(AchievementsResponce responce)
    {
        AchievementMngr.CheckAchievemnt(responce.Achievements);

        // Two passes order the grid: earned achievements are added first, then unearned ones, each
        // in list order.
        foreach (var achievemt in achievents)
        {
            if(achievemt.IsEarned)
            {
                UnityEngine.GameObject obj = NGUITools.AddChild(listContents.gameObject, itemPrefab);

                AchievementItem item = obj.GetComponentInChildren<AchievementItem>();
                item.SetData(achievemt);
                _items.Add(item);
            }
        }

        // Reposition lays out the children added so far, and it runs again after the second pass.
        listContents.Reposition();
        dragPanel.ResetPosition();

        foreach (var achievemt in achievents)
        {
            if (!achievemt.IsEarned)
            {
                UnityEngine.GameObject obj = NGUITools.AddChild(listContents.gameObject, itemPrefab);

                AchievementItem item = obj.GetComponentInChildren<AchievementItem>();
                item.SetData(achievemt);
                _items.Add(item);
            }
        }

        listContents.Reposition();
        dragPanel.ResetPosition();

        listContents.gameObject.SetActive(false);
        listContents.gameObject.SetActive(true);
    }

    private void OnFail(short error)
    {
        // The short code is cast to CustomErrorCode so the log shows the enum value rather than a
        // bare number.
        Log.e("AchievementsOp OnFail  error {0}", (CustomErrorCode) error);
    }


}
