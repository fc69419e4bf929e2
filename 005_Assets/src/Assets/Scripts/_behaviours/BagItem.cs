/*
 * Drives one bag slot that holds a usable scroll item. On start it turns a dimming sprite on or
 * off by scroll type and location: scrolls for which IsFunScroll is true are dimmed everywhere but
 * the castle, other scrolls are dimmed at home or in the castle, and an empty slot is never
 * dimmed. A click that passes ScrollMagic.CanUseItem either asks the server to use the item or,
 * offline, records the use locally. Both paths end in OnUseItem, which applies the item, removes
 * it from the hero inventory and refreshes the bag button.
 */
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using UnityEngine;
using Obravel.Operations.CustomOperations;
public class BagItem : MonoBehaviour 
{
	public ParticleSystem effect;
	public BagButton bagButton;
	public UISprite image;
	public UISprite darkSprite;
	
	public InvGameItem scroll;
	
	#region MonoBehaviour implementation
	private void Start()
    {
        if (scroll == null)
        {
            darkSprite.gameObject.SetActive(false);
            return;
        }

        var scrollBaseItem = (BaseItemType)(short)scroll.baseItemID;
        if (scrollBaseItem.IsFunScroll())
        {
            if (AccountState.isCastle)
            {
                darkSprite.gameObject.SetActive(false);
                return;
            }
            
            darkSprite.gameObject.SetActive(true);
            return;
        }

        if (AccountState.isHomeOrCastle)
        {
            darkSprite.gameObject.SetActive(true);
        }
    }
	#endregion
	
	#region public implements

    public void OnClick()
    {
        if (scroll == null)
        {
            return;
        }

        if (ScrollMagic.CanUseItem(scroll))
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Use item {0}. This single player mission {1}.", scroll.uid, AccountState.isSinglePlayer);
            if (AccountState.isOnline)
            {
                // Nothing changes locally until the server answers; on failure OnUseItemFail only
                // logs the error code, so the item stays in the bag.
                Operations.UseItemOp.SendRequest(OnUseItem, new UseItemRequest(scroll.uid), OnUseItemFail);
            }
            else
            {
                // Offline, the uid goes into the level's UsedItems list and OnUseItem runs at once
                // with a null response, which it never reads.
                InfoGameManager.current.LevelProgress.UsedItems.Add(scroll.uid);
                OnUseItem(null);
            }
        }
    }
    #endregion

    #region private implements

    private void OnUseItemFail(short returnCode)
    {
        Obravel.Logger.Log.e("[BagItem] OnUseItemFail ", (Common.Operations.CustomErrorCode) returnCode);        
    }

    private void OnUseItem(UseItemResponse response)
    {
        ScrollMagic.ItemAction(scroll);
        //remove item after use operation
        AccountState.CurrentHero.HeroInventory.RemoveItem(scroll.uid);
        if (effect != null)
        {
            effect.Play();
        }

        // With a TweenAlpha on this object, the bag button is refreshed only when the tween
        // finishes; without one it is refreshed at once.
        var tween = GetComponent<TweenAlpha>();

        if (tween != null)
        {
            tween.enabled = true;
            tween.onFinished += (tweener) =>
            {
                if (bagButton != null)
                {
                    bagButton.UpdateButton();
                }
            };
        }
        else if (bagButton != null)
        {
            bagButton.UpdateButton();
        }
    }

    #endregion
}
