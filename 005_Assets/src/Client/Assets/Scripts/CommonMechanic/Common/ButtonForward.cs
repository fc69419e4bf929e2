/*
 * Relays a click to the target slot, else to the onClick callback.
 */
using UnityEngine;

public class ButtonForward : MonoBehaviour {

	public ShopSlot target;
	public System.Action onClick;
	void OnClick() {

		if(target!=null) target.OnClick();
		else if(onClick!=null) onClick();

	}

}
