/*
 * Popup for the mage starter pack. OnBuy checks funds and then starts the promotion and product
 * purchase. On success it closes the popup. It also sends an unlock request if the mage is still
 * locked. The unlock handler updates the account's heroes and inventory and shows a confirmation.
 * The failure handler closes the popup and logs the return code. OnBack reopens the active
 * promotions popup.
 */
using UnityEngine;
using Common.Types;
using Common.Operations.RequestAndResponse;
using Common;

public class StarterPackPopup : MonoBehaviour
{
	#region Inspector Variables
	[SerializeField] Common.Types.HeroType unlockType;
	[SerializeField] public GameObject ButtonBack;
	#endregion Inspector Variables
	
	
	private ResourcesShopItemType id = ResourcesShopItemType.MagePackage;
	
	public void OnClose(){
		PopUpController.ClosePopUp();
	}
	
	private void ResourceShopClosed()
	{
	}
	
	public void OnBuy(){
		// If CheckPrice returns false, nothing is bought.
		if(!AlertManager.CheckPrice(AccountState.UserInfo.Funds, new Common.Types.Funds(0, 50, 0), ResourceShopClosed)){
			return;
		}
		
		// Both the promotion record and the product purchase use the same item id.
		PromotionManager.BuyPromotion(id);
		PurchasesTool.BuyProduct (id, string.Empty, 1f, OnSuccessBuyResources);
	}
	
	private static void OnSuccessBuyResources(BuyResourcesResponse response) {
        EffectsManager.instance.PlaySFX("CoinsSFX");
        // The popup is closed only when the response includes items. The mage unlock check below
        // runs either way.
        if (response.Items != null) {
			PopUpController.ClosePopUp(true);
			Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy package {0}.", ResourcesShopItemType.MagePackage);
        }
        // The unlock request is sent only if the mage is still locked after the purchase.
        if (AccountState.HeroIsLocked(HeroType.Mage)) {
            CustomNetwork.Operations.UnlockHeroOp.SendRequest (OnUnlockHeroHandler, new UnlockHeroRequest((byte)3), OnUnlockHeroFail);
        }
    }
    private static void OnUnlockHeroFail(short returnCode) {
		PopUpController.ClosePopUp(true);
		Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0} failed with code {1}.", HeroType.Mage, returnCode);
		SceneLoader.HideIfLoadingComplete();
    }
	public void OnBack(){
		PopUpController.OpenPopUp(Popups.ActivePromotions, true);
	}
    private static void OnUnlockHeroHandler(UnlockHeroResponse response) {
		Obravel.Logger.Log.i("Hero {0} be unlocked for free ",Common.Types.HeroType.Mage.ToString());
        PopUpController.ClosePopUp(true);
            // Account heroes and inventory are replaced from the response before the confirmation
            // alert is shown.
            AccountState.UpdateReceivedHeroes(response.Heroes, response.Inventory);
		AlertManager.ShowAlert(Language.Get("Screens:CompleteUnlockedMage.Confirm.Title"),Language.Get("Screens:CompleteUnlockedMage.Confirm.Message"), new DelegateButton.ButtonAction[]{AlertManager.HideAlert}, new[]{Language.Get("General.OK")}, OnClickSound.SoundType.Click);
		Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0}.", HeroType.Mage);
    }
}
