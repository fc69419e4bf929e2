/*
 * Shared base for the end-of-fight screens. FightResultInfo takes a snapshot of a level's
 * statistics, and SetInfo writes them into the labels. AddFinalItems fills the final grid: one
 * placeholder tile per looted silver, bronze and regular bag, kept in addedItems in that order,
 * then one tile with an amount for each non-zero loot value, and it reports gained experience to
 * statistics. Every tile also lands in defaultItems, which a subclass must create before calling
 * AddFinalItems. While the screen is enabled, escape is blocked for popups.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;
using ExitGames.Client.Photon;
public class FightResultInfo
{
    public enum Mode
    {
        HeroRevive,
        ObeliskRestore,
        TimeoutRevive,
        InfiniteTower
    }

    public FightResultInfo.Mode mode;

    public float time;
    public int kills;
    public int hpPotions;
    public int mnPotions;

    /// <summary>
    /// The constructor sets neither mode nor win, so win stays true unless it is changed
    /// afterwards.
    /// </summary>
    public bool win = true;

	public FightResultInfo(LevelStatistics statistics)
    {
        mnPotions = statistics.MpPotionUsed;
        hpPotions = statistics.HpPotionUsed;
        kills = statistics.Killed;
        // Elapsed seconds from the level's StartTime to now, on Unity's scaled clock.
        time = Time.time - statistics.StartTime;
    }
}
public class BaseFightResult : MonoBehaviour 
{
    //sprites
    private const string BAG_SPRITE_NAME = "bag_03";
    private const string SILVER_BAG_SPRITE_NAME = "bag_silver";
    private const string BRONZE_BAG_SPRITE_NAME = "bag_bronze";

    public UILabel timeLabel;
    public UILabel killsLabel;
    public UILabel hpLabel;
    public UILabel manaLabel;
    public UILabel reviveLabel;
    public UILabel reviveCaptionLabel;

    public UIDraggablePanel finalPanel;
    public UIGrid finItems;

    public FightResultInfo _info;
    public GameObject resItemPrefab;
    protected List<InvGameItem> resultItems;
    protected List<ResultItem> addedItems;

    protected List<ResultItem> defaultItems;

    struct TmpItem
    {
        public string spriteName;
        public int value;

        public TmpItem(string s, int v)
        {
            spriteName = s;
            value = v;
        }
    }

    public void SetInfo(FightResultInfo info)
    {
        _info = info;      
        
        // Rounds to the nearest second and prints hours, minutes and seconds; for example 3725.6
        // seconds becomes 3726 and reads 01:02:06. Hours above 99 print with more digits.
        int sec = (int)(info.time + .5f);
        timeLabel.text = String.Format("{0,2:d2}:{1,2:d2}:{2,2:d2}", sec / 3600, (sec % 3600) / 60, sec % 60);
        killsLabel.text = info.kills.ToString();
        hpLabel.text = info.hpPotions.ToString();
        manaLabel.text = info.mnPotions.ToString();
        reviveLabel.text = InfoGameManager.current.LevelProgress.ReviveCount.ToString();

        // In a raid the revive count is hidden, but only when the caption label is assigned.
        if (AccountState.isRaid && reviveCaptionLabel != null)
        {
            reviveCaptionLabel.gameObject.SetActive(false);
            reviveLabel.gameObject.SetActive(false);
        }
    }

    protected void OnEnable()
    {
        InputManager.PopupAllowEscape = false;
    }

    protected void OnDisable()
    {
        InputManager.PopupAllowEscape = true;
    }

    public void AddItemsWithSpritesAndAmountsFromGameManager()
    {
        var info = InfoGameManager.current.LevelProgress;

        // Zero amounts are skipped later, and the two xp entries give two separate tiles when both
        // are non-zero.
        var list = new List<TmpItem>
        {
            new TmpItem("gold", info.LootedGold),
            new TmpItem("crystals", info.LootedCrystal),
            new TmpItem("dr_tooth", info.LootedTeeth),
            new TmpItem("xp", info.LootedExp),
            new TmpItem("xp", info.AdditionExp),
            new TmpItem("glory", info.LootedReputation),
            new TmpItem("score", info.LootedScore)
        };

        AddItemsWithSpritesAndAmounts(list);
    }

    private void AddItemsWithSpritesAndAmounts(List<TmpItem> list)
    {
        for (int i = 0; i < list.Count; i++ )
        {
            // These tiles go into defaultItems only, not addedItems, so the placeholder swapping
            // in UIFightResult never touches them.
            if (list[i].value == 0)
            {
                continue;
            }
            var item = AddFinalItem(list[i].spriteName);
            item.image.MakePixelPerfect();
            item.labelBlock.SetActive(true);
            item.amount.text = list[i].value.ToString();
        }        
    }

    private void AddItems(string spriteName, int length)
    {
        for (var i = 0; i < length; i++)
        {
            addedItems.Add(AddFinalItem(spriteName));
        }
    }

    private ResultItem BaseAddItem(UIDraggablePanel panel, UIGrid items, string spriteName)
    {
        // resItemPrefab must carry a ResultItem component; the new tile is parented to the grid
        // and scrolls with the given panel.
        var item = NGUITools.AddChild(items.gameObject, resItemPrefab).GetComponent<ResultItem>();
        
        item.image.spriteName = spriteName;
        item.image.MakePixelPerfect();
        item.pContents.draggablePanel = panel;
        // defaultItems must already exist here; subclasses use its count to decide whether the
        // scroll arrows appear.
        defaultItems.Add(item);
        
        return item;
    }

    private ResultItem AddFinalItem(string spriteName)
    {
        return BaseAddItem(finalPanel, finItems, spriteName);
    }

    public void AddFinalItems()
    {
        // addedItems is recreated on each call, so its indexes start at the first silver bag; with
        // 2 silver and 1 regular bag, indexes 0 and 1 are silver and 2 is regular.
        addedItems = new List<ResultItem>();
        finalPanel.ResetPosition();

        AddItems(SILVER_BAG_SPRITE_NAME, InfoGameManager.current.LevelProgress.LootedSilverBags);
        AddItems(BRONZE_BAG_SPRITE_NAME, InfoGameManager.current.LevelProgress.LootedBronzeBags);
        AddItems(BAG_SPRITE_NAME, InfoGameManager.current.LevelProgress.LootedBags);
        AddItemsWithSpritesAndAmountsFromGameManager();

        var gameManager = InfoGameManager.current;
        // Experience is reported only when some was looted, once as a generic event and once as a
        // raid or mission event.
        if (gameManager.LevelProgress.LootedExp > 0)
        {
            Statistics.AddFlurryEvent("ExpReceive", 
                "RewardSource", RewardSource.Mission, 
                "MissionNumber", gameManager.details.levelNumber, 
                "MissionName", gameManager.details.stringId, 
                "Area", Common.GameParams.GetLocationType((LevelProgressType)gameManager.details.levelNumber), 
                "ExpCount", gameManager.LevelProgress.LootedExp);

            if (AccountState.isRaid)
            {
                Statistics.AddRaidExpReceiveEvent(RaidType.Boss, NetworkGameManager.Level, gameManager.LevelProgress.LootedExp);
            }
            else
            {
                Statistics.AddMissionExpReceiveEvent(gameManager.details.levelNumber, gameManager.LevelProgress.LootedExp);
            }
        }

        // Reposition lays out the new tiles, and the panel is reset again so the view starts at
        // the beginning of the laid-out grid.
        finItems.Reposition();
        finalPanel.ResetPosition();
    }
}
