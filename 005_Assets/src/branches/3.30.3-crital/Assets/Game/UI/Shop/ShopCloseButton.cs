/*
 * Closes the current UI screen when this object receives an OnClick message.
 */
using UnityEngine;

public class ShopCloseButton: MonoBehaviour
{
	private void OnClick()
	{
		UIManager.Instance.HideScreen();
	}
}
