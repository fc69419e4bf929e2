using UnityEngine;

// The pause button of a fight: opens the pause menu (which pauses time) and, pressed again, closes it.
public class PauseButton : MonoBehaviour
{
	public void OnClick()
	{
		if (PopUpController.IsAnyPopupActive())
		{
			PopUpController.ClosePopUp();
			return;
		}
		PopUpController.OpenPopUp(Popups.PauseMenu, false, "GUI", true);
	}
}
