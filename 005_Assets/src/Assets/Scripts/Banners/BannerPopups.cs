using System;
using UnityEngine;

// The banner popup (Popups.BannerPopup): a picture (ObravelBanner puts its texture in bannerImage), an
// optional caption and a close button; closing it calls back the one who opened it.
public class BannerPopups : MonoBehaviour
{
	public UITexture bannerImage;
	public UILabel textLabel;

	private Action _onClose;

	public void Set(string text, Action onClose)
	{
		_onClose = onClose;
		if (textLabel != null)
		{
			textLabel.text = text;
			textLabel.gameObject.SetActive(!string.IsNullOrEmpty(text));
		}
	}

	public void OnCloseClick()
	{
		PopUpController.ClosePopUp(false);
		Action onClose = _onClose;
		_onClose = null;
		if (onClose != null)
		{
			onClose();
		}
	}
}
