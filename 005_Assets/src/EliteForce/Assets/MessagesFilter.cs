/*
 * Toggle handler: when switched on it has messagesUI show messages of the configured type, and
 * switching off does nothing.
 */
using UnityEngine;

public class MessagesFilter : MonoBehaviour 
{
	public void OnActivate(bool isChecked)
	{
		if(!isChecked)
		{
			return;	
		}
		messagesUI.ShowMessages(type);
	}
	
	public GameMessageType type;

	public PersonalMessagesUI messagesUI;
	
}
