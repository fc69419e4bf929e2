using UnityEngine;

public class DelegateButton : MonoBehaviour
{
	public delegate void ButtonAction();

	public ButtonAction action;

	/// <summary>
	/// Reads the action before InnerHide destroys the open alerts, then runs it.
	/// </summary>
	public void OnClick()
	{
		ButtonAction localAction = action;
		AlertManager.InnerHide();

		if (localAction != null)
		{
			localAction();
		}
	}
}
