/*
 * Rating menu screen: on open it adds one UIRatingButton for each listed rating type to the grid,
 * lays the buttons out and scrolls to the top.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;

public class RatingMenuController : UIScreen
{
    public UIGrid listContents;
    public UIDraggablePanel dragPanel;

    public GameObject itemPrefab;
    
    /// <summary>
    /// The buttons appear in the grid in this order.
    /// </summary>
    static readonly IEnumerable<RatingType> Ratings = new[]
    {
        RatingType.Reputations,
        RatingType.MobKillers,
        RatingType.BossKillers,
        RatingType.DragonKillers,
        RatingType.RaidBossKillers,
        RatingType.NazgulKillers,
        RatingType.CrystalMiners,
        RatingType.TeethMiners,
        RatingType.Tower,
        RatingType.DarkTowerRaid,
    };

    public override void Open(object[] param)
    {
        dragPanel.ResetPosition();

        foreach (var type in Ratings)
        {
            if (type == RatingType.GoldMiners) continue; // special case

            GameObject item = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            item.GetComponentInChildren<UIRatingButton>().SetData(type);
        }

        // Reposition lays out the new children, and the panel is reset again after that layout.
        listContents.Reposition();
        dragPanel.ResetPosition();
    }
}
