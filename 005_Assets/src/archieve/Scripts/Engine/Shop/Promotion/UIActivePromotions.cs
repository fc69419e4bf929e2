/*
 * Screen listing every available promotion pack, with a detail view for one pack. Start builds the
 * slots, links the PremiumPackage detail block back to this screen, and clears
 * NeedShowActivePromotions. If packForStart is set, Start also opens that pack. Opening the mage
 * pack brings up the StarterPack popup; any other pack is marked Viewed and shown in the detail
 * block. ShowActionsScreen returns to the list, or closes the screen when no promotion or gift is
 * left. OnClose runs the static onClose hook before closing the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Common.Types;
using Common.Helpers;
using Common;

public class UIActivePromotions : MonoBehaviour
{
	#region Inspector Variables
	
	public UILabel headerLabel;
	
	public UIDraggablePanel promoDragablePanel;
	public UIGrid promoGrid;
	public GameObject promoItemPrefab;
	public GameObject giftItemPrefab;
	
	public GameObject actionsBlock;
	public GameObject detailBlock;
	#endregion Inspector Variables

   	public static Action onClose;

	#region Variables
	private PremiumPackage detailPackageBlock;
	
	/// <summary>
	/// Set before the screen opens so Start goes straight to that pack's details. Start then clears
	/// it, so it applies only once.
	/// </summary>
	public static UIPack packForStart = null;
	#endregion Variables
	
	#region behaviour
	void Start() {
		UpdateActivePromotion();
		
		detailPackageBlock = detailBlock.GetComponent<PremiumPackage>();
		detailPackageBlock.uiActivePromotions = this;
		
		AccountState.NeedShowActivePromotions = false;

		// Runs after detailPackageBlock is assigned, since ShowDetailScreen uses it.
		if (packForStart!=null)
		{
			ShowDetailScreen(packForStart);
			packForStart = null;
		}
	}
	
	#endregion behaviour
	
	private void UpdateActivePromotion(){
		
		AnimationHelper.ClearChildren(promoGrid.gameObject.transform);
		
		int index = 0;
		
		List<UIPack> packs = new List<UIPack>(PromotionManager.GetAllPacks());
		
		foreach(UIPack pack in packs){
			GameObject newActionSlot = NGUITools.AddChild(promoGrid.gameObject, promoItemPrefab);
			
			// Puts a zero-padded index in front of the name. For example, the first slot is named
			// "000." followed by the prefab clone's name.
			newActionSlot.name = string.Format("{0:D3}.{1}", index++, newActionSlot.name);
			
			ActionItem action = newActionSlot.GetComponentInChildren<ActionItem>();
			action.SetItem(pack);
			action.uiActivePromotions = this;
		}
		
		promoDragablePanel.ResetPosition();
		promoGrid.Reposition();
	}
	
	public void ShowDetailScreen(UIPack pack)
	{
		// The mage package gets its own popup, with its back button turned on, instead of the
		// detail block.
		if ((ResourcesShopItemType)pack.id == ResourcesShopItemType.MagePackage)
		{
			GameObject gObj = PopUpController.OpenPopUp(Popups.StarterPack) as GameObject;
			gObj.GetComponent<StarterPackPopup>().ButtonBack.SetActive(true);
			actionsBlock.SetActive(false);
		}
		else
		{
			detailBlock.SetActive (true);
			actionsBlock.SetActive (false);
			
			// Only non-mage packs are marked as Viewed.
			PromotionManager.ChangeActivePromotionStatus(pack.id, PromotionStatus.Viewed);
			
			detailPackageBlock.SetPackage(pack);
		}
	}
	
	public void ShowActionsScreen()
	{
		// The list is rebuilt only when something is still on offer.
		if(PromotionManager.IsPromotionAvailable() || PromotionManager.IsFreeGiftAvailable()){
			actionsBlock.SetActive(true);
			detailBlock.SetActive(false);
			
			headerLabel.text = Language.Get("Screens:Promotions.Actions.Title");
			
			UpdateActivePromotion();
		} else {
			OnClose();
		}
	}

	public void OnClose()
	{
		if(onClose != null)
        {
            onClose();
        }
		
		PopUpController.ClosePopUp();
	}
}
