/*
 * A click opens the pop-up type chosen on this component.
 */
using UnityEngine;

public class OpenPopUpButton : MonoBehaviour
{
	public Popups popupType;

	public void OnClick()
	{
		PopUpController.OpenPopUp(popupType);
	}
}
