/*
 * Builds the floor-cleared popup for the tower mission. Start titles it with the current floor and
 * computes the gold and score reward from the first uncleared floor to the current one. It fills a
 * reward grid, and also a bonus grid when more than one floor past the best has been cleared.
 * Continue advances the floor and hands control back to the tower manager. Taking the reward asks
 * for confirmation, records the floor and score as the new best, and shows victory.
 */
using UnityEngine;
using Common;

public class UIInfinityTowerFloorCleared : MonoBehaviour 
{
	public UILabel bonusTipLabel;
	public UIDraggablePanel rewardDragPanel;
	public UIGrid rewardGrid;
	public UIDraggablePanel bonusDragPanel;
	public UIGrid bonusGrid;
	public UILabel headerLabel;
    public UILabel descLabel;

    public GameObject resItemPrefab;

    /// <summary>
    /// Set in Start only when the current manager is a tower manager; both button handlers call
    /// into it.
    /// </summary>
    InfinityTowerGameManager towerManager;
    private int score;

    protected virtual void OnEnable()
    {
        InputManager.PopupAllowEscape = false;
    }

    void Start()
    {
        if (InfoGameManager.current is InfinityTowerGameManager)
        {
            towerManager = (InfinityTowerGameManager)InfoGameManager.current;
        }

        headerLabel.text = Language.GetFormatted("Screens:InfinityTower.Title.FloorCleared", InfinityTowerGameManager.currentFloor);
        
		// Floors cleared past the best: maxFloor 4 and currentFloor 6 give 2.
		descLabel.text = Language.GetFormatted("Screens:InfinityTower.Cleared.Description", InfinityTowerGameManager.currentFloor - InfinityTowerGameManager.maxFloor);
		
        Common.Types.Funds funds;
        Common.Helpers.FinishTowerLevelHelper.GetReward((short)(InfinityTowerGameManager.maxFloor + 1), InfinityTowerGameManager.currentFloor, out funds, out score, false);
        
        // With more than one such floor, the bonus tip is hidden and a scaled bonus row goes to
        // the bonus grid; the plain reward always goes to the reward grid.
        if (InfinityTowerGameManager.currentFloor - InfinityTowerGameManager.maxFloor > 1)
        {
            bonusTipLabel.gameObject.SetActive(false);
            AddItemsWithSpritesAndAmounts(true,
                                          funds,
                                          score); 
        }

        AddItemsWithSpritesAndAmounts(false,
                                      funds,
                                      score);
        
	}
    
    ResultItem BaseAddItem(UIDraggablePanel panel, UIGrid items)
    {
        ResultItem resItem = NGUITools.AddChild(items.gameObject, resItemPrefab).GetComponent<ResultItem>();
        resItem.image.MakePixelPerfect();

        resItem.pContents.draggablePanel = panel;
        return resItem;
    }

    private ResultItem AddRewardItem()
    {
        return BaseAddItem(rewardDragPanel, rewardGrid);
    }

    private ResultItem AddBonusItem()
    {
        return BaseAddItem(bonusDragPanel, bonusGrid);
    }

    /// <summary>
    /// Takes alternating sprite-name and amount pairs; amounts must be boxed ints, and zero amounts
    /// add no item. Both grids are then re-laid out and centred.
    /// </summary>
    void AddItemsWithSpritesAndAmounts(bool bonus, params object[] parameters)
    {
        for(int i = 0; i < parameters.Length; i += 2)
        {
            if((int)parameters[i + 1] == 0)
                continue;
				
            ResultItem item = bonus ? AddBonusItem() : AddRewardItem();
		    item.image.spriteName = (string)parameters[i];
		    item.image.MakePixelPerfect();

            item.labelBlock.SetActive(true);
            item.amount.text = parameters[i + 1].ToString();
        }
		
		rewardGrid.Reposition();
		// Shifts the grid left by half its span: 3 children with cellWidth 100 give x = -100.
		rewardGrid.transform.localPosition = new Vector3(-((rewardGrid.transform.childCount-1) * rewardGrid.cellWidth/2), 0, 0);
		
		bonusGrid.Reposition();
		bonusGrid.transform.localPosition = new Vector3(-((bonusGrid.transform.childCount-1) * bonusGrid.cellWidth/2), 0, 0);
    }
    
    /// <summary>
    /// For the bonus row, gold and score go through GetBonus with the count of floors past the
    /// best, then are passed on under the sprite names gold and score.
    /// </summary>
    void AddItemsWithSpritesAndAmounts(bool bonus, Common.Types.Funds rewardFunds, int score)
    {
        int gold = rewardFunds.Gold;

        if(bonus)
        {
            short currentFloorBonus = (short)(InfinityTowerGameManager.currentFloor - InfinityTowerGameManager.maxFloor);
            gold = Common.Helpers.FinishTowerLevelHelper.GetBonus(currentFloorBonus, gold);
            score = Common.Helpers.FinishTowerLevelHelper.GetBonus(currentFloorBonus, score);
        }

        AddItemsWithSpritesAndAmounts(bonus, "gold", gold, "score", score);
    }

	void OnContinueClick()
	{
        // Incremented before OnContinue, so the notification and reward there use the next floor.
        InfinityTowerGameManager.currentFloor++;
		PopUpController.ClosePopUp();
        towerManager.OnContinue();
	}
    
	void OnGetRewardClick()
	{
		DelegateButton.ButtonAction yes = delegate
		{
	        AlertManager.HideAlert();

            // Confirming stores the current floor as the best and the run's looted score as the
            // score before victory is shown.
            InfinityTowerGameManager.maxFloor = InfinityTowerGameManager.currentFloor;
			InfinityTowerGameManager.score = towerManager.LevelProgress.LootedScore;

            InfoGameManager.current.ShowVictory();
		};
	
		DelegateButton.ButtonAction no = delegate
		{
			AlertManager.HideAlert();
		};

        AlertManager.ShowAlert(
            Language.Get("Screens:InfinityTower.Cleared.ConfirmReward.Title"), 
            Language.GetFormatted("Screens:InfinityTower.Cleared.ConfirmReward.Desc", InfinityTowerGameManager.currentFloor), 
            new[] { yes, no },
            new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") },
            OnClickSound.SoundType.Click
        );
	}
}
