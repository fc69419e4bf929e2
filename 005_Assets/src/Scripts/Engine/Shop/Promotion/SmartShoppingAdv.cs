/*
 * Sets a flag so active promotions are shown if any promotion or free gift is available, closes
 * the popup, and runs closeDelegate when destroyed.
 */
using UnityEngine;

using Obravel.Common;
using Obravel.Storage;
using Common.Helpers;
using Common.Types;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;

using Hashtable = System.Collections.Hashtable;



public class SmartShoppingAdv : MonoBehaviour
{		
	public CloseSmartShoppingDelegate closeDelegate;
	
	private void ShopButonClick(){
		// The flag is set before closing, so whatever handles the close can read it.
		AccountState.NeedShowActivePromotions = PromotionManager.IsPromotionAvailable() || PromotionManager.IsFreeGiftAvailable();
		PopUpController.ClosePopUp();
	}
	
	
	private void OnDestroy(){
		if(closeDelegate != null) {
			closeDelegate.Invoke();
		}
	}
}
