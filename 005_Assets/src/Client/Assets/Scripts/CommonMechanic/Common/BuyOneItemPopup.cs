/*
 * Shows one item in a shop slot and routes its button either to the slot's own purchase or to a
 * caller callback, depending on whether the slot's owned background is active. SetItem must run
 * first to bind the item and both callbacks. ClosePopup fires the cancel callback once, clears it,
 * then closes the popup.
 */
using UnityEngine;

public class BuyOneItemPopup : MonoBehaviour {

	[SerializeField] ShopSlot _slot;
	[SerializeField] GameObject _price;
	[SerializeField] GameObject _equip;
	[SerializeField] GameObject _buy;
	[SerializeField] ButtonForward _buttonForward;

	public ShopSlot Slot{
		get{return _slot;}
	}

	public void SetHaveScroll(bool have) {

		_price.SetActive(!have);
		_equip.SetActive(have);
		_buy.SetActive(!have);

		// When owned, the button bypasses the slot and reaches the caller's onBuy through OnClick.
		if(have) {
			_buttonForward.target = null;
			_buttonForward.onClick = OnClick;

		}
		else {
			_buttonForward.target = _slot;
			_buttonForward.onClick = null;
		}

	}

	System.Action onClose;
	System.Action onClick;
	public void SetItem(int id, System.Action onBuy, System.Action onCancel) {
		
		_slot.SlotItem = new InvGameItem(InvDatabase.Instance.GetItem(id));
		SetHaveScroll(_slot.ownedBckg.gameObject.activeSelf);
		onClick = onBuy;
		onClose = onCancel;
		_slot.onBuyItem = OnBuy;
	}

	public void OnBuy(InvGameItem item) {
		OnClick();
	}

	public void ClosePopup() {
		
		if(onClose!=null) {
			onClose();
			onClose = null;
		}

		PopUpController.ClosePopUp(false);

	}
	
	public void OnClick(){
		if(onClick!=null) onClick();
	}
}
