using System.Collections.Generic;
using System.Text;
using Common;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using UnityEngine;

// The messages window (prefab "PersonalMessages"): the list of last messages of a kind (personal, news,
// events; MessagesFilter switches it) or the conversation with one player, where the player writes
// and sends personal messages through the game server (SendMessageOp).
public class PersonalMessagesUI : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel messagesLabel;
	public UIInput input;

	public static GameMessageType openedType = GameMessageType.None;

	private static PersonalMessagesUI current;

	private long contactId = -1;
	private string contactName = string.Empty;
	private MessagesParentScreen parentScreen = MessagesParentScreen.PersonalMessages;
	private string sendingText;

	public long ContactId { get { return contactId; } }

	public static bool IsVisible()
	{
		return current != null && current.gameObject.activeInHierarchy;
	}

	public static bool CloseSelf()
	{
		if (!IsVisible())
		{
			return false;
		}
		current.Close();
		return true;
	}

	public static void OnPersonalMessageReceived(ChatMessage message)
	{
		if (current == null || message == null)
		{
			return;
		}
		if (current.contactId >= 0 && current.contactId == message.ContactId)
		{
			current.ShowConversation();
		}
		else if (current.contactId < 0 && openedType == message.type)
		{
			current.ShowMessages(openedType);
		}
	}

	private void Awake()
	{
		current = this;
	}

	private void OnDestroy()
	{
		if (current == this)
		{
			current = null;
			openedType = GameMessageType.None;
		}
	}

	public void ChatWith(long userId, string userName, MessagesParentScreen parent)
	{
		current = this;
		parentScreen = parent;
		contactId = userId;
		contactName = userName ?? string.Empty;
		if (contactId < 0)
		{
			ShowMessages(GameMessageType.Personal);
		}
		else
		{
			ShowConversation();
		}
	}

	public void ShowMessages(GameMessageType type)
	{
		contactId = -1;
		openedType = type;
		List<BaseMessage> messages = MessageService.Instance.GetLastMessages(type) ?? new List<BaseMessage>();
		messages.Sort(BaseMessage.TimestampComparer);
		StringBuilder sb = new StringBuilder();
		foreach (BaseMessage message in messages)
		{
			ChatMessage chat = message as ChatMessage;
			string head = chat != null ? chat.senderName : message.subject;
			sb.AppendLine(string.Format("[{0}] {1}: {2}", message.TimeAgoText(), head, message.text));
		}
		SetTitle(Language.Get("Social:Messages.Title." + type));
		SetText(sb.ToString());
	}

	private void ShowConversation()
	{
		openedType = GameMessageType.Personal;
		StringBuilder sb = new StringBuilder();
		foreach (ChatMessage message in MessageService.Instance.GetContactMessages(contactId))
		{
			sb.AppendLine(message.FormattedText);
		}
		SetTitle(contactName);
		SetText(sb.ToString());
	}

	// The input's submit (NGUI UIInput sends OnSubmit to its receiver) or the send button.
	public void OnSubmit(string text)
	{
		if (contactId < 0 || string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(sendingText))
		{
			return;
		}
		sendingText = text;
		CustomNetwork.Operations.SendMessageOp.SendRequest(OnMessageSent, new SendMessageRequest(contactId, text), OnSendFail);
	}

	public void OnSendClick()
	{
		OnSubmit(input != null ? input.text : null);
	}

	private void OnMessageSent(SendMessageResponse response)
	{
		MessageService.Instance.AddMessage(ChatMessage.CreateOutgoing(contactId, sendingText), contactId);
		sendingText = null;
		if (input != null)
		{
			input.text = string.Empty;
		}
		if (this != null)
		{
			ShowConversation();
		}
	}

	private void OnSendFail(short returnCode)
	{
		sendingText = null;
		AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode, null);
	}

	public void Close()
	{
		Destroy(gameObject);
	}

	private void SetTitle(string text)
	{
		if (titleLabel != null) titleLabel.text = text;
	}

	private void SetText(string text)
	{
		if (messagesLabel != null) messagesLabel.text = text;
		Obravel.Logger.Log.i("[Messages] {0}", text);
	}
}
