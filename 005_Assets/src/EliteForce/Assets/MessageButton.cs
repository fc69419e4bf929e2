using UnityEngine;

// The messages button of the HUD: MessageService raises needUpdate when a new message (personal, news,
// event) arrives; the button then lights its "new" mark until the player opens the messages.
public class MessageButton : MonoBehaviour
{
	public static bool needUpdate = false;

	public GameObject newMark;

	private static bool hasNew;

	private void Update()
	{
		if (needUpdate)
		{
			needUpdate = false;
			hasNew = true;
		}
		if (newMark != null && newMark.activeSelf != hasNew)
		{
			newMark.SetActive(hasNew);
		}
	}

	private void OnClick()
	{
		hasNew = false;
		UIManager.Instance.ShowPrivateMessageWindow(-1, string.Empty);
	}
}
