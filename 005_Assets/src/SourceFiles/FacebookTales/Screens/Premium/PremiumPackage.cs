/*
 * Shows one gift or paid promotion pack in a popup and handles claiming or buying it. SetPackage
 * fills the labels, rebuilds the item grid and stores the pack, its title and its end time, which
 * Update, OnBuy and the response handlers read later, so it must run before any of them. A gift is
 * claimed through a quest-completion request, and a paid pack is bought through PurchasesTool.
 * Each success handler plays a sound, records statistics, updates promotion state and shows an
 * alert. OnOk then either reopens the active promotions popup or closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;

using static CustomNetwork;

using Obravel.Common;
using Obravel.Operations.CustomOperations;
using Common;

public class PremiumPackage: MonoBehaviour
{
	public	UILabel			headerLabel;
	public	UILabel			descriptionLabel;
	public	UILabel			timeLabel;
	public	UILabel			priceLabel;
	public	GameObject			buyButton;
	public	UIGrid				grid;
	public	UIDraggablePanel	dragablePanel;
	public	UILabel				includeLabel;
	
	public GameObject itemPrefab;
    [HideInInspector]
    public UIActivePromotions uiActivePromotions;
	
    private UIPack currentPack;
	/// <summary>
	/// End of the offer, in the same units as CustomDate.Now. Update treats the difference between
	/// them as seconds.
	/// </summary>
	private int  endPromotionTime;
    private string title;
	/// <summary>
	/// Turns the countdown in Update on or off. SetPackage sets it true only for paid packs, and
	/// Update clears it once time runs out.
	/// </summary>
	private bool updateTime = false;
	public void SetPackage(UIPack pack)
	{
        // Removes the previous pack's item rows so that reusing this panel for another pack does
        // not stack items.
        AnimationHelper.ClearChildren(grid.transform);
        	
        currentPack = pack;
        if (pack.isGift)
        {
            // A gift has no price or deadline, so both labels are hidden and the countdown stays
            // off.
            priceLabel.enabled = false;
            timeLabel.enabled = false;
            updateTime = false;
            
            headerLabel.text = pack.Title;
            title = pack.Title;
            descriptionLabel.text = pack.Description;
            buyButton.GetComponentInChildren<UILabel>().text = Language.Get("General:General.Receive");
                        
            includeLabel.text = Language.Get("Screens:Gift.Includes");
            foreach (var item in pack.gameItems)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, itemPrefab);
                var packageItem = go.GetComponentInChildren<PackageItem>();
                packageItem.SetItem(item, -1, -1);
            }
        }
        else
        {
            headerLabel.text = pack.Title;
            title = pack.Title;
            descriptionLabel.text = pack.Description;
            buyButton.GetComponentInChildren<UILabel>().text = Language.Get("General:General.Buy");
            
            includeLabel.text = Language.Get("Screens:Promotions.Details.Includes");

            // The pack's numeric price is the fallback. If a store product is found for this id,
            // its price text replaces it.
            string price = pack.price.ToString();
            // The id is cast through byte, so the enum value comes from the id's low eight bits.
            // The same cast is used everywhere this class turns the id into a
            // ResourcesShopItemType.
            IAPProductInfo product = PromotionManager.GetProduct((ResourcesShopItemType)(byte)pack.id);
            if(product != null)
            {
                price = product.PriceText;
            }

            priceLabel.text = Language.GetFormatted("Screens:Promotions.Details.Price", price);
            endPromotionTime = pack.endTime;
            
            priceLabel.enabled = true;
            timeLabel.enabled = true;
            updateTime = true;

            foreach (var item in pack.gameItems)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, itemPrefab);
                var packageItem = go.GetComponentInChildren<PackageItem>();
                packageItem.SetItem(item, -1, -1);
            }
        }

		// After the children are added, the scroll position is reset and the grid lays the new
		// rows out.
		dragablePanel.ResetPosition();
		grid.Reposition();
	}
	
	void Update()
	{
		if(updateTime == true)
		{
            int seconds = endPromotionTime - CustomDate.Now;
			// Splits the remaining seconds into hours, minutes and seconds. For example, 3725
			// seconds gives 3725/3600 = 1 hour, 3725/60 - 1*60 = 2 minutes and 3725 % 60 = 5
			// seconds.
			timeLabel.text = Language.GetFormatted("Screens:Promotions.Details.TimeLeft", seconds / 3600, (seconds/60) - ((seconds/3600) * 60), seconds % 60);
						
			// The label is written before this check, so it keeps the last value it showed. After
			// that the buy button is hidden and the countdown stops.
			if(seconds <= 0)
			{
                buyButton.SetActive(false);
				updateTime = false;
			}
		}			
	} 
	
	void OnBuy()
	{
        if (currentPack.isGift)
        {
            // A gift is claimed by sending the pack id. A success response goes to
            // OnQuestCompleteHandler, and a failure calls OnQuestCompleteFail with a return code.
            Operations.CompleteQuestOp.SendRequest(
                new OperationResponseHandler<CompleteQuestResponse>(OnQuestCompleteHandler),
                new CompleteQuestRequest(currentPack.id),
                OnQuestCompleteFail);
            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Get package {0}.", currentPack.id);
        }
        else
        {
            ResourcesShopItemType packageID = (ResourcesShopItemType)(byte)currentPack.id;
            // The product id is built from the lowercase enum name and the current platform. The
            // price comes from the promotion data for this pack. OnSuccessBuyResources handles a
            // completed purchase.
            PurchasesTool.BuyProduct(packageID, PurchasesTool.FullProductID(packageID.ToString().ToLower(), AccountState.CurrentPlatform), PromotionManager.GetPromotionPrice(ResourcesHelper.GetPromotion((ResourcesShopItemType)(byte)currentPack.id)), OnSuccessBuyResources);
            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Buy package {0}.", ((ResourcesShopItemType)(byte)currentPack.id).ToString());
        }
	}
	private void OnQuestCompleteFail(short returnCode)
    {
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Get package failed {0}.", returnCode);
        // Dismissing the failure alert closes the popup without reopening any list.
        AlertManager.ShowAlert(Language.Get("Screens:WingsShop.BuyFailed.Title"), Language.Get("Errors:Connection.OperationFailed.Message"), () =>
        {
            PopUpController.ClosePopUp(false);
        });
    }
	void OnQuestCompleteHandler(CompleteQuestResponse response)
	{
		EffectsManager.instance.PlaySFX("CoinsSFX");

        PostStatisticsForGifts();
		// Inventory and gift state change only when the player dismisses the success alert,
		// because the items are deserialized and added inside this callback.
		AlertManager.ShowAlert(Language.Get("Screens:Alert.Premium.Success.Title"), Language.Get("Screens:Alert.Gift.Success.Message"), () =>
        {
		    IEnumerable<InvGameItem> items = ItemResponseData.DeserializeToGameItems(response.Items);
			PromotionManager.GetGift(currentPack.id);
            AccountState.AddGeneratedItems(items);
			PopUpController.ClosePopUp(false);
        });
	}

    void PostStatisticsForGifts()
    {
        // Funds are counted from the items the pack displays, not from the server response.
        Funds funds = InvGameItem.CreateFunds(currentPack.gameItems);
        FreeGiftData giftData = PromotionManager.GetGiftData(currentPack.id);
        var pushTipeText = giftData.pushType;
        // The bonus type is FreeGift when the push type is FreeGift and WeekGift for any other
        // push type. The push type's integer value is sent as well.
        Statistics.AddBonusFundsReceiveEvent((giftData.pushType == PushNotificationType.FreeGift ? BonusType.FreeGift : BonusType.WeekGift), (int)pushTipeText, funds);

        Statistics.AddFlurryFundsEvent("FundsReceive", funds, "RewardSource", RewardSource.FreeGift,
            "Gifts", currentPack.id);
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Get package {0}.", currentPack.id);
    }

    private void OnSuccessBuyResources(BuyResourcesResponse response)
    {
        EffectsManager.instance.PlaySFX("CoinsSFX");

        // The sound has already played by this point. If the response has no items, or they
        // deserialize to null, no promotion update, popup close or alert follows.
        if (response.Items != null)
        {
            List<InvGameItem> items = ItemResponseData.DeserializeToGameItems(response.Items);
            if (items != null)
            {
                InvGameItem gItem = null;
                foreach (var item in items)
                {
                    // Picks the first item that is shown in the inventory and whose base id is
                    // none of the five listed negative values. That item's slot is where the
                    // inventory screen will open.
                    if (item.baseItemID != -3000 && item.baseItemID != -4000 && item.baseItemID != -6000 && item.baseItemID != -2000 && item.baseItemID != -5000 && Inventory.IsItemShownInInventory(item))
                    {
                        gItem = item;
                        break;
                    }
                }

                // This action reads gItem's slot. It is attached to a button only in the branch
                // where gItem is not null.
                DelegateButton.ButtonAction action = () =>
                {
                    AlertManager.HideAlert();
                    ScreenController.LoadScreen(NPC.ScreenNames.Inventory, gItem.baseItem.slot);
                };

                // The purchase is recorded and the popup is closed before the result alert opens.
                PromotionManager.BuyPromotion((ResourcesShopItemType)(byte)currentPack.id);
                PopUpController.ClosePopUp(true);

                // With no item to jump to, the alert gets a single OK handler. Otherwise it gets
                // two buttons, OK and check inventory, paired in order with OnOk and the action.
                if (gItem == null)
                {
                    AlertManager.ShowItemsAlert(items, OnOk, Language.Get("Screens:Alert.Premium.Success.Title"), Language.Get("Screens:Inventory.NewItem.Subtitle"), string.Format(Language.Get("Screens:Alert.Premium.Success.Message"), title), OnClickSound.SoundType.Click);
                }
                else
                {
                    AlertManager.ShowItemsAlert(items, new DelegateButton.ButtonAction[] { OnOk, action }, Language.Get("Screens:Alert.Premium.Success.Title"), Language.Get("Screens:Inventory.NewItem.Subtitle"), string.Format(Language.Get("Screens:Alert.Premium.Success.Message"), title), new string[] { Language.Get("General.OK"), Language.Get("Screens:Inventory.NewItem.CheckInventory") }, OnClickSound.SoundType.Click);
                }

                PostStatisticsForPromo(items);
                ResourcesShopItemType packageID = (ResourcesShopItemType)(byte)currentPack.id;
                Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy package {0}.", packageID);
            }
        }
    }

    void PostStatisticsForPromo(List<InvGameItem> items)
    {
        // Nothing is recorded unless purchases are enabled for the account.
        if (AccountState.PurchasesEnabled)
        {
            ResourcesShopItemType packageID = (ResourcesShopItemType)(byte)currentPack.id;
            Funds funds = InvGameItem.CreateFunds(items);
            Statistics.AddFundsReceiveEvent(RewardSource.Promotion, (int)currentPack.id, funds);

            Statistics.AddFlurryFundsEvent("FundsReceive", funds,
            "RewardSource", RewardSource.Promotion,
            "PromotionId", packageID);

            // The float price is converted to whole cents, so 4.99 becomes 499. The currency is
            // always reported as USD, whatever the store's price text showed.
            int priceCents = Mathf.RoundToInt(currentPack.price * 100);
            Statistics.AddRealPurchaseEvent(RealMoneyPurchase.PromotionPurchase, packageID, "USD", priceCents, currentPack.id.ToString());

            Statistics.AddFlurryEvent("Real money purchase",
                "PurchaseType", RealMoneyPurchase.PromotionPurchase,
                "PromotionType", ResourcesHelper.GetPromotion(packageID).PromotionType,
                "PackageID", packageID,
                "Currency", "USD",
                "Price", currentPack.price);
        }
    }

    void OnOk()
    {
        AlertManager.HideAlert();
        // The active promotions popup reopens only when the player is in a home or castle state
        // and a free gift or promotion is still available. Otherwise the popup closes.
        if (AccountState.isHomeOrCastle && (PromotionManager.IsFreeGiftAvailable() || PromotionManager.IsPromotionAvailable()))
        {
            PopUpController.OpenPopUp(Popups.ActivePromotions, false);
        }
        else
        {
            PopUpController.ClosePopUp(false);
        }
    }
	
	void OnBack()
	{
        uiActivePromotions.ShowActionsScreen();
	}
	
	void OnClose()
	{
        uiActivePromotions.OnClose();
	}
	
	void OnDisable()
	{
		// Cancels any Invoke calls still scheduled on this behaviour when it is disabled.
		base.CancelInvoke();
	}
}
