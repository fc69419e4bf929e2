/*
 * Presents purchasable items for one equipment slot type at a time and handles what happens after
 * a purchase. Awake wraps every item template from the database into a game item and sorts them by
 * price. Filter then walks that list for the chosen slot, keeps what CanShow and the restricted
 * and permitted id lists allow, and fills shop slots in order. When a slot reports a purchase,
 * OnBuyItem either shows the bought alert directly or, for gear and gem chests, plays a timed
 * chest animation whose end or skip shows the alert. The static activeShop points at the most
 * recently awakened instance until that instance is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using UnityEngine;
using Obravel.Logger;

public class Shop : SlotContainer {
    public const int DragonScrollId = 33;
    public const int NazgulScrollId = 34;
    
    /// <summary>
    /// When non-empty, ids listed here are left out of Filter's result; an empty or null list
    /// filters nothing.
    /// </summary>
    public List<int> restrictedItems;
    /// <summary>
    /// When non-empty, Filter keeps only ids listed here; an empty or null list lets every id
    /// through.
    /// </summary>
    public List<int> permittedItems;

	public Transform chestPosition;
	public UISprite fadePlane;

	public GameObject chestRegularPrefab;
	public GameObject chestCrystalPrefab;
    public GameObject chestLegendaryPrefab;

	public GameObject gearChestsTab;

    /// <summary>
    /// Holds items too high-level for the current hero, gathered during Filter. It is set to null
    /// once they are placed, and after that further locked items are dropped.
    /// </summary>
    protected List<InvGameItem> nextItems;
    protected SlotType currentSlot;

    public bool showElementLabel = false;

    //used for chest animation
    protected BaseItemType boughtChestType;
    /// <summary>
    /// Set together with boughtChestType before the chest coroutine starts and cleared when it
    /// finishes, so a null value tells SkipChestAnimation there is nothing to skip.
    /// </summary>
    protected List<InvGameItem> newBoughtItems;

    /// <summary>
    /// The slot, inactive and hero-type checks come first. Extra-allowed ids then bypass the
    /// restricted range, the quality list and the craftable test.
    /// </summary>
    protected bool CanShow( InvGameItem item, SlotType type, QualityType[] allowQuality )
    {
        if ( item.baseItem.slot != type ||
             ( item.baseItem.inactive || ( item.baseItem.Type != AccountState.CurrentHero.Type &&
                                           item.baseItem.Type != HeroType.Any ) ) )
            return false;

        if ( IsExtraItemAllow( item ) )
            return true;

        if ( IsRestrictedItem( item ) )
            return false;

        var pass = false;
        foreach ( var qtype in allowQuality )
        {
            if ( item.baseItem.Quality == qtype )
            {
                pass = true;
                break;
            }
        }

        // An item whose quality is not in allowQuality, or which counts as craftable, is hidden.
        return pass && !IsCaftableItem( item );
    }

    private bool IsRestrictedItem(InvGameItem item)
    {
        // Ids 522 through 529 inclusive are excluded.
        return item.baseItemID >= 522 && item.baseItemID < 530;
    }

    protected bool IsCaftableItem( InvGameItem item )
    {

        int p1, p2, p3;
        // Only the first craft parameter decoded from defaultItemOrCount matters: the item counts
        // as craftable when it is flagged Craftable and that parameter is positive.
        CraftHelper.CraftParamsFromItemLevel( item.baseItem.defaultItemOrCount, out p1, out p2, out p3 );

        return item.baseItem.Craftable && p1 > 0;
    }

    protected virtual QualityType[] AllowQualityItem
    {
        get {
            // A one-element array holding QualityType's default value, so the base shop shows only
            // that quality; subclasses override this to widen it.
            return new QualityType[1];
        }
    }

    protected virtual bool IsExtraItemAllow( InvGameItem item )
    {
        return item.baseItem.id16 == 579 || item.baseItemID == DragonScrollId || item.baseItemID == NazgulScrollId;
    }

    public override void Filter( Enum type )
	{
	    // Recreated on every Filter, so locked items from a previous tab do not carry over; 25 is
	    // only the starting capacity.
	    nextItems = new List<InvGameItem>( 25 );
	    dPanel.ResetPosition();
		ClearSlots(); //-- hack to fix object instancing from corrupting slot list bug

		currentSlot = (SlotType)type;

		if( gearChestsTab != null )
		{
			// The gear chest tab replaces the slot list, so returning here leaves the cleared
			// slots empty.
			if( currentSlot == SlotType.GearChest )
			{
				gearChestsTab.SetActive( true );
				return;
			}
			else
			{
				gearChestsTab.SetActive( false );
			}
		}

		// j counts the slots filled so far and is the index of the next slot to fill.
		int j = 0;

	    QualityType[] allowQualityVar = AllowQualityItem;
        for (int i = 0; i < items.Count; i++)
        {
            InvGameItem item = items[i];

            if (CanShow(item, currentSlot, allowQualityVar))
			{
                if (restrictedItems != null && restrictedItems.Count > 0 && restrictedItems.Contains(item.baseItemID))
                    continue;

                if (permittedItems != null && permittedItems.Count > 0 && !permittedItems.Contains(item.baseItemID))
                    continue;

                // Both scrolls skip the level check and do not flush nextItems.
                bool isDragonScroll = item.baseItemID == DragonScrollId || item.baseItemID == NazgulScrollId;
                if( !isDragonScroll )
                {
                    if ( item.baseItem.MinHeroLevel > AccountState.CurrentHeroLevel )
                    {
                        // Locked items are collected only when the requested slot type is not the
                        // enum's zero value; otherwise they are simply skipped.
                        if( (int)(SlotType)type != 0 && nextItems != null )
                            nextItems.Add( item );

                        continue;
					}
                    // Flushing right before the first shown unlocked item places up to two locked
                    // items ahead of it. Example: with locked L1, L2, L3 followed by unlocked U,
                    // the slots read L2, L3, U, and later locked items are dropped because
                    // nextItems is now null.
                    AddSlotItem( ref j );
                }

				ShopSlot slot = (ShopSlot)GetSlot( j );
				slot.shop = this;
			    j = j + 1;

				slot.SlotItem = item;


			}
        }

        // Flushes again for the case where no unlocked item was placed, so the last two locked
        // items still appear.
        AddSlotItem( ref j );

        backpack.Reposition();
        dPanel.ResetPosition();

	    if ( HomeTutorialScript.IsActive )
		{
            HomeTutorialScript.Instance.OnShopTabOpen( ( SlotType )type );
		}
	}

    private void AddSlotItem( ref int j )
    {
        if( nextItems != null )
        {
            //delete all next weapons, but last two weapons
            int nextWeaponRemoveFromIndex = nextItems.Count - 2;
            // Example: five collected items give index 3, so the first three are removed and the
            // last two remain; with two or fewer items nothing is removed.
            if( nextWeaponRemoveFromIndex > 0 )
                nextItems.RemoveRange( 0, nextWeaponRemoveFromIndex );

            for( int i = 0; i < nextItems.Count; i++ )
            {
                var slot = ( ShopSlot )GetSlot( j );
                slot.shop = this;
                j = j + 1;

                slot.SlotItem = nextItems[i];
            }
            nextItems = null;
        }
    }

	public void ReloadCurrent()
	{
	    // Re-runs Filter for the last selected slot type, which rebuilds the slots from scratch.
	    Filter( currentSlot );
	}

	public void UpdateSlots()
	{
		// Redraws the existing slots without rebuilding them; ShopSlot hooks this to the
		// inventory-full popup's close.
		foreach( UIItemSlot slot in slots )
		{
			if( slot != null )
			{
				slot.UpdateItem();
			}
		}
	}

	protected virtual void Awake()
	{
		//fill template items
		items = new List<InvGameItem>( 50 );
		slots = new List<UIItemSlot>( 50 );
		for( int i = 0; i < InvDatabase.Instance.items.Count; i++ )
		{
			InvBaseItem templateItem = InvDatabase.Instance.items[i];
			InvGameItem newItem = new InvGameItem( templateItem );

			items.Add( newItem );
		}

		// SortByCost puts the most expensive items first, and Filter places them in that order.
		items.Sort( SortByCost );

		// ShopSlot reaches the shop through this static field when an inventory-full popup needs
		// to refresh the slots on close.
		activeShop = this;
	}

	void OnDestroy()
	{
		activeShop = null;
	}

	public static Shop activeShop;

	
	/// <summary>
	/// Orders nulls last, then the dragon scroll first, then the Nazgul scroll, and everything else
	/// by the items' own CompareTo. Two copies of the same scroll compare equal.
	/// </summary>
	protected int ShopSort( InvGameItem left, InvGameItem right )
	{
		if( left == null || right == null )
		{
			return left == null ? 1 : -1;
		}
		
		if( left.baseItemID == DragonScrollId )
		{
		    return right.baseItemID == DragonScrollId ? 0 : -1;
		}
		
		if( right.baseItemID == DragonScrollId )
		{
		    return 1;
		}
		
		if( left.baseItemID == NazgulScrollId )
		{
		    return right.baseItemID == NazgulScrollId ? 0 : -1;
		}
		
		if( right.baseItemID == NazgulScrollId )
		{
		    return 1;
		}
		
		return left.CompareTo( right );
	}

	/// <summary>
	/// Sorts in descending order by crystal price, then by gold price. Example: left costs 5
	/// crystals and right costs 10, so 10 − 5 = 5 and right comes first. With equal crystals, gold
	/// 300 on the left against 100 on the right gives −200, so left comes first.
	/// </summary>
	protected int SortByCost( InvGameItem left, InvGameItem right )
	{
		if( left == null )
		{
			return 1;
		}
		
		if( right == null )
		{
			return -1;
		}
		
		Funds rightPrice = right.baseItem.BuyPrice;
	    Funds leftPrice = left.baseItem.BuyPrice;
 
		int value = rightPrice.Crystal - leftPrice.Crystal;
		if( value != 0 )
		{
			return value;
		}
		
		value = rightPrice.Gold - leftPrice.Gold;
		
		return value;
	}
	

	public virtual void OnBuyItem( InvGameItem slotItem, List<InvGameItem> items )
	{
		if( items != null )
		{
            // Stored in a field so the alert shown after the chest animation uses the bought
            // item's type.
            itemType = (BaseItemType)slotItem.baseItemID;
            if( slotItem.baseItem.slot == SlotType.GearChest || slotItem.baseItem.slot == SlotType.GemChest )
            {
                boughtChestType = (BaseItemType)slotItem.baseItemID;
                newBoughtItems = items;
                
                // Started by name so that SkipChestAnimation can stop it with the matching string
                // overload.
                StartCoroutine( "ChestAnimation" );
            }

			else
            {
                ShowBoughtAlert( items, itemType );
            }
        }
    }

    private BaseItemType itemType;

    protected void ShowBoughtAlert( List<InvGameItem> newGameItems, BaseItemType type )
    {
        Inventory.ShowItemBoughtAlert( newGameItems, type );
    }

    private void PlaySound( string soundName )
    {
        SoundEffects sound = GetComponent<SoundEffects>();
        if( sound != null )
        {
            sound.PlaySFX( soundName );
        }
    }

    /// <summary>
    /// Runs for about 0.5 + 0.5 + break duration + 0.5 + 0.8 + 1.7 + 0.2 seconds before handing off
    /// to FinishChestAnimation.
    /// </summary>
    protected virtual IEnumerator ChestAnimation()
    {
        //search for prefab
        GameObject chestPrefab = null;
        if( IsChestRegular( boughtChestType ) )
		{
			chestPrefab = chestRegularPrefab;
		}
        else if( IsChestCrystal( boughtChestType ) )
		{
			chestPrefab = chestCrystalPrefab;
		}
        else if( IsChestLegendary( boughtChestType ) )
        {
            chestPrefab = chestLegendaryPrefab;
        }
        else
        {
            Logger.WriteInfo( LevelType.ERROR, LogOperation.NONE, "Unexpected BaseItemType for chest animation: {0}.", boughtChestType.ToString() );
            // Ends the coroutine before the fade starts, so this coroutine shows no bought alert
            // for this purchase.
            yield break; //finish
        }
        
        //Fade!
        fadePlane.gameObject.SetActive( true );
        TweenAlpha.Begin( fadePlane.gameObject, 0.5f, 1f ); //fade to 1f (not 0.75f) to hide enemies and hero prefabs
        yield return new WaitForSeconds( 0.5f );
        
        //create chest
        GameObject chestObject = Inventory.CreateDoll( chestPrefab, Vector3.zero - new Vector3( 0f, 0.35f, 0f ), chestPosition, false );
        yield return new WaitForSeconds( 0.5f );
        
        //play chest
        BaseUnitAnimationRunner aniRunner = chestObject.GetComponentInChildren<BaseUnitAnimationRunner>();
        string aniName = "break";
        aniRunner.Play( aniName );
        // Waits for the animation's own length plus half a second so the break finishes before the
        // fireworks sound.
        yield return new WaitForSeconds( aniRunner.AnimationDuration( aniName ) + 0.5f );
        
        //play sound
        PlaySound( "FireworkSFX" );
        
        //wait a pause
        yield return new WaitForSeconds( 0.8f );
        
        //play sound again
        PlaySound( "FireworkSFX" );
        
        //delete chest
        yield return new WaitForSeconds( 1.7f );
        Destroy( chestObject );

        //disappear
        TweenAlpha.Begin( fadePlane.gameObject, 0.2f, 0f );
        yield return new WaitForSeconds( 0.2f );
        FinishChestAnimation();
    }
	
	/// <summary>
	/// Shared final step for a finished or skipped animation. Clearing chestPosition's children
	/// removes a chest that Destroy never reached when the animation was skipped.
	/// </summary>
	private void FinishChestAnimation() {
		//remove last prefab
		AnimationHelper.ClearChildren( chestPosition );

		//disappear
		fadePlane.gameObject.SetActive( false );
		
		//thank you message
		ShowBoughtAlert( newBoughtItems, itemType );
        // Setting this to null marks the animation as done, which turns later SkipChestAnimation
        // calls into no-ops.
        newBoughtItems = null;
	}
    
    protected void SkipChestAnimation()
    {
        if( newBoughtItems == null )
            return;            //animation has already been completed
            
        StopCoroutine( "ChestAnimation" );
        FinishChestAnimation();
    }

    /// <summary>
    /// Gem chests come in per-class variants, while each gear chest tier has a single type.
    /// </summary>
    protected bool IsChestRegular( BaseItemType chestType )
    {
        return chestType == BaseItemType.GemChestRegular ||
            chestType == BaseItemType.GemChestRegularArcher ||
            chestType == BaseItemType.GemChestRegularAxeMan ||
            chestType == BaseItemType.GemChestRegularSwordsMan ||
			chestType == BaseItemType.GearChestRegular;
    }
    
    protected bool IsChestCrystal( BaseItemType chestType )
    {
        return chestType == BaseItemType.GemChestCrystal ||
            chestType == BaseItemType.GemChestCrystalArcher ||
            chestType == BaseItemType.GemChestCrystalAxeMan ||
            chestType == BaseItemType.GemChestCrystalSwordsMan ||
			chestType == BaseItemType.GearChestCrystal;
    }

    protected bool IsChestLegendary( BaseItemType chestType )
    {
        return chestType == BaseItemType.GearChestLegendary;
    }
}
