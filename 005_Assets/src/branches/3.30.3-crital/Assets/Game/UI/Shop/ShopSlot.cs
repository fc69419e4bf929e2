/*
 * One row of the shop list, showing an item's price, level lock, hero element and owned count and
 * turning a click into a purchase. Setting SlotItem refreshes the display through UpdateItem.
 * Replace starts a purchase: it refuses when the buy button is disabled or when gems or pocket
 * items exceed 50, checks the price, then either confirms at once during the home tutorial or asks
 * for confirmation through an alert. Confirm buys through the hero inventory, or builds the result
 * itself during the tutorial. OnBuyItem then plays a sound, informs the owning Shop and the
 * onBuyItem delegate, and redraws the row.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;
using Common;

public class ShopSlot : UIItemSlot
{
    protected const float ELEMENT_X_GAP = 10f;
    /// <summary>
    /// Set by Shop.Filter for each slot it fills; UpdateItem and OnBuyItem tolerate it being null.
    /// </summary>
    [HideInInspector] public Shop shop;

    public UIDragPanelContents pContents;
    public UILabel heroElementLabel;

    public EmoticonsLabel price;
    public UIImageButton buyButton;
    public UILabel buyLabelActive;
    public UILabel buyLabelInactive;
    public UISprite lblBackgroundSprite;
    public UILabel requiredLevelLabel;

    public UISprite ownedBckg;
    public UILabel ownedLabel;

    protected InvGameItem slotItem;

    /// <summary>
    /// Confirmation text loaded on first use in Replace and reused afterwards.
    /// </summary>
    protected string buyFormat = null;

    /// <summary>
    /// Extra listener called with the slot's item after each purchase result, after the Shop has
    /// been notified.
    /// </summary>
    public System.Action<InvGameItem> onBuyItem;

    public InvGameItem SlotItem
    {
        get { return this.slotItem; }
        set
        {
            slotItem = value;
            UpdateItem();
        }
    }

    protected override InvGameItem ObservedItem
    {
        get { return this.slotItem; }
    }

    /// <summary>
    /// Falls back to Funds(1, 0, 0) after logging when the item or its price is missing, so price
    /// text and price checks still get a value.
    /// </summary>
    public Funds BuyPrice
    {
        get
        {
	        if ( ObservedItem == null
                || ObservedItem.baseItem == null
                || ObservedItem.baseItem.BuyPrice == default( Funds ) )
	        {
		        Obravel.Logger.Log.e( "No buy price {0}", slotItem );
		        return new Funds( 1, 0, 0 );
	        }
            return ObservedItem.baseItem.BuyPrice;
        }
    }

    /// <summary>
    /// Returns null when no purchase was started, and the slot's item when one was confirmed or is
    /// waiting on the confirmation alert. A null argument clears the slot.
    /// </summary>
    public override InvGameItem Replace( InvGameItem item )
    {
	    if ( item == null )
	    {
		    slotItem = null;
		    return null;
	    }

        if( !buyButton.isEnabled )
        {
            return null;
        }

        if( item.baseItem.slot == SlotType.GemChest )
        {
            // Example: with 53 gems owned, the popup text gets 50 and 3, the excess over the
            // limit.
            if( Inventory.GemsCount > 50 )
            {
                FullGems obj = PopUpController.OpenPopUp( Popups.GemsFull, false, "Alert" ).GetComponent<FullGems>();
		        obj.itemsConunLabel.text = Language.GetFormattedFromSheet("Gems.Full.Sell", "Screens", 50, Inventory.GemsCount - 50);

                return null;
            }
        }

        bool isNotGem = ( item.baseItem.slot != SlotType.Gem && item.baseItem.slot != SlotType.GemChest );
	    // Gems, gem chests and items with slot None are exempt from the pocket limit.
	    if( isNotGem && item.baseItem.slot != SlotType.None && Inventory.PocketItemsCount > 50 )
        {
		    FullInventory obj = PopUpController.OpenPopUp( Popups.InventoryFull, false, "Alert" ).GetComponent<FullInventory>();
		    obj.itemsConunLabel.text = Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", 50, Inventory.PocketItemsCount - 50);

		    if( Shop.activeShop != null )
		    {
			    // Redraws all shop slots once the popup closes.
			    obj.onClose = Shop.activeShop.UpdateSlots;
		    }

            return null;
        }

        if( buyFormat == null )
        {
            buyFormat = Language.Get( "Screens:Shop.BuyConfirm.Text" );
        }

        // The purchase goes ahead only when AlertManager.CheckPrice accepts BuyPrice.
        if ( AlertManager.CheckPrice( BuyPrice ) )
        {
            if (HomeTutorialScript.IsActive)
            {
                // During the tutorial the confirmation alert is skipped and the purchase runs at
                // once.
                HomeTutorialScript.Instance.OnBeforeBuyItem();
                Confirm();
                return slotItem;
            }
            else
            {
                var title = Language.Get( "Screens:Shop.BuyConfirm.Title" );
                var message = string.Format( buyFormat, ObservedItem.name, BuyPrice.ToPriceStr() );
                // Confirm is bound to the Buy button; Cancel has no callback.
                var buttonCallbacks = new DelegateButton.ButtonAction[2] { Confirm, null };
                var buttonNames = new String[2] { Language.Get( "Screens:Alert.Buy" ), Language.Get( "General.Cancel" ) };
				AlertManager.ShowAlert( title, message, buttonCallbacks, buttonNames, OnClickSound.SoundType.Click );
            }
            return slotItem;
        }

        return null;
    }

    public override void UpdateItem()
    {
        base.UpdateItem();

	    if ( ObservedItem == null )
	    {
		    Obravel.Logger.Log.e( "UpdateItem null ObservedItem" );
		    return;
	    }

        // The element label shows only when the shop enables it and the item belongs to a specific
        // hero type.
        if( shop != null && shop.showElementLabel && ObservedItem.baseItem.Type != HeroType.Any )
        {
            heroElementLabel.gameObject.SetActive( true );

            Element element = ObservedItem.baseItem.Type.GetElement();
            Color[] elementGradient = element.ElementGradientColors();
		    heroElementLabel.color01 = elementGradient[0];
		    heroElementLabel.color = elementGradient[1];
		    heroElementLabel.text = Language.GetFormatted( "Screens:Shop.ItemElementFormat", element.Name() );

            Vector3 pos = heroElementLabel.transform.localPosition;
            Vector2 nameLblSize = nameLbl.relativeSize * nameLbl.font.size;
            // Places the label just right of the name: x = name x + rendered width + 10. Example:
            // a name at 20 with relativeSize.x 5 and font size 24 is 120 wide, so the label sits
            // at 150.
            pos.x = nameLbl.transform.localPosition.x + nameLblSize.x + ELEMENT_X_GAP;
            heroElementLabel.transform.localPosition = pos;
        }
        else

        {
            heroElementLabel.gameObject.SetActive( false );
        }

        price.text = BuyPrice.ToPriceStr();

	    // The item is locked when the hero's level is below its minimum. A locked item cannot be
	    // bought, shows the inactive buy label, plays no click sound and hides the owned text.
	    bool isInactive = ( ObservedItem.baseItem != null && ObservedItem.baseItem.MinHeroLevel > AccountState.CurrentHeroLevel );
        if( requiredLevelLabel != null )
        {
            requiredLevelLabel.text = string.Format( Language.Get( "Screens:ItemShop.List.Item.RequiredLevel" ), ObservedItem.baseItem.MinHeroLevel );
            requiredLevelLabel.gameObject.SetActive( isInactive );
            lblBackgroundSprite.gameObject.SetActive( isInactive );
        }

        buyButton.isEnabled = !isInactive;

        buyLabelActive.gameObject.SetActive( !isInactive );
        buyLabelInactive.gameObject.SetActive( isInactive );

        OnClickSound soundComp = GetComponent<OnClickSound>();
        if( soundComp != null )
            soundComp.sound = isInactive ? OnClickSound.SoundType.None : OnClickSound.SoundType.Click;

        int ownAmount = 0;

        Inventory inventory = AccountState.CurrentHero.HeroInventory;

        // Counts inventory entries with the same base id, one per entry regardless of stack size.
        foreach( var item in inventory.Items )
        {
            if( item.baseItemID == ObservedItem.baseItemID )
                ownAmount++;
        }

        // The tutorial's required scroll never shows an owned badge, even when one is held.
        bool isFatherStick = HomeTutorialScript.IsActive && ObservedItem.baseItemID == HomeTutorialScript.neededScrollID;
        bool showOwnedText = ownAmount > 0 && !isInactive && !isFatherStick;
        ownedBckg.gameObject.SetActive( showOwnedText );
        ownedLabel.gameObject.SetActive( showOwnedText );

        if( showOwnedText )
        {
			ownedLabel.text = Language.GetFormatted( "Screens:Item.Owned", ownAmount );
        }
    }

    /// <summary>
    /// Shows the craft level only for items the current hero can use and has the level for,
    /// matching the lock in UpdateItem.
    /// </summary>
    protected override bool CanShowCraftLevel()
    {
        InvBaseItem item = ObservedItem.baseItem;
        bool result = ( item.Type == AccountState.CurrentHero.Type || item.Type == HeroType.Any ) &&
                      !( item.MinHeroLevel > AccountState.CurrentHeroLevel );

        return result;
    }

    protected void Confirm()
    {
        //quest for h1
        if (HomeTutorialScript.IsActive)
        {
            // Funds are deducted here directly because the tutorial path bypasses
            // Inventory.BuyItem.
            AccountState.UserInfo.Funds -= slotItem.baseItem.BuyPrice;

            List<InvGameItem> newItem = new List<InvGameItem>();
            if (slotItem.baseItemID == HomeTutorialScript.neededScrollID)
            {
                //NOTE: don't use Inventory.BuyItem because HomeTutorialScript is added to Inventory.OnBuySuccess event
                //That's why barbarian stick exists in game but doesn't stick to Manu and disappears when inventory loaded.
                newItem.Add(AccountState.CurrentHero.HeroInventory.GetAnyItemByBaseId(HomeTutorialScript.neededScrollID));
            }
            else //potion
            {
                InvGameItem newGameItem = new InvGameItem((int)BaseItemType.HealRegular, 5);//reward is 5 potions
                newItem.Add(newGameItem);
            }

            OnBuyItem(newItem);
            return;
        }

        // Normal path: the inventory performs the purchase and is given OnBuyItem as its result
        // callback.
        AccountState.CurrentHero.HeroInventory.BuyItem( slotItem.baseItem, OnBuyItem );
    }

    /// <summary>
    /// Handles purchase results from both paths. During the tutorial, the first item's id decides
    /// between adding heal potions and advancing the tutorial.
    /// </summary>
    protected virtual void OnBuyItem( List<InvGameItem> newGameItems )
    {
        if( HomeTutorialScript.IsActive )
        {
            //quest for h1x+
            if( newGameItems[0].baseItemID == 22 ) //heal small potion
            {
                AccountState.AddHealPotion( newGameItems[0].Count );
            }
            else
            {
                HomeTutorialScript.Instance.BoughtScroll();
            }
        }

        // The sound follows the price currency: a gold price plays coins, any other plays
        // crystals.
        EffectsManager.instance.PlaySFX( BuyPrice.IsGold() ? "CoinsSFX" : "CrystalSFX" );

        if( shop != null )
        {
            shop.OnBuyItem( SlotItem, newGameItems );
        }

        if( onBuyItem != null )
            onBuyItem( SlotItem );

        // Redraws the row so the owned count includes the new items.
        UpdateItem();
    }
}
