/*
 * Dismisses an alert by pressing its reject button when shown, otherwise confirm.
 */
using UnityEngine;

public class CloseAlert : MonoBehaviour
{
	public AlertView alert;

	public void OnClick()
	{
		if (alert.rejectButton.gameObject.activeSelf)
		{
			alert.rejectButton.OnClick();
		}
		else
		{
			alert.confirmButton.OnClick();
		}
	}
}
