/*
 * Closes the current popup through PopUpController when clicked.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour 
{
	public void OnClick()
	{
		PopUpController.ClosePopUp(false);
	}
}
