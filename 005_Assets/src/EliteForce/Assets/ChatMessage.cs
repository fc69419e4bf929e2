using System;
using System.Text;
using Common.Operations;
using ExitGames.Client.Photon;

// A chat line (castle chat, sent between players by the NetworkHero "ChatMessage" RPC) or a personal message
// (sent through the game server: SendMessageOp, and received as event MessageEvents.ChatMessageEvent.SendMessage).
public class ChatMessage : BaseMessage
{
	public const string KeyId = "id";
	public const string KeyName = "name";
	public const string KeyText = "text";

	public long senderId;
	public string senderName = string.Empty;
	public long receiverId;
	public bool isSystem;

	public bool IsOutgoing { get { return AccountState.UserInfo != null && senderId == AccountState.UserInfo.Id && receiverId != senderId; } }

	// For a personal message: the other player of the conversation.
	public long ContactId { get { return IsOutgoing ? receiverId : senderId; } }

	// A system line made on this device (the greeting of an empty conversation); it never goes to a file.
	public bool IsLocalSystemMessage { get { return isSystem && senderId == 0; } }

	// The parameters line of the message file (the text is kept on the next line, in base64).
	public string ParametersString
	{
		get { return string.Join(separators[1], new[] { ((int)type).ToString(), senderId.ToString(), receiverId.ToString(), timestamp.ToString(), senderName ?? string.Empty }); }
	}

	public string FormattedText
	{
		get { return string.IsNullOrEmpty(senderName) ? text : senderName + ": " + text; }
	}

	public static ChatMessage CreatePersonal(string parameters, string base64Text)
	{
		string[] list = parameters.Split(new[] { separators[1] }, StringSplitOptions.None);
		if (list.Length < 4)
		{
			return null;
		}
		return new ChatMessage {
			type = (GameMessageType)int.Parse(list[0]),
			senderId = long.Parse(list[1]),
			receiverId = long.Parse(list[2]),
			timestamp = int.Parse(list[3]),
			senderName = list.Length > 4 ? list[4] : string.Empty,
			text = Encoding.UTF8.GetString(Convert.FromBase64String(base64Text))
		};
	}

	public static ChatMessage CreateIncomingWithEventData(EventData eventData)
	{
		if (eventData == null || eventData.Parameters == null || !eventData.Parameters.ContainsKey((byte)CustomParameterCode.Message))
		{
			return null;
		}
		object value;
		ChatMessage message = new ChatMessage { type = GameMessageType.Personal };
		message.text = (string)eventData.Parameters[(byte)CustomParameterCode.Message];
		if (eventData.Parameters.TryGetValue((byte)CustomParameterCode.UserId, out value)) message.senderId = Convert.ToInt64(value);
		if (eventData.Parameters.TryGetValue((byte)CustomParameterCode.PartyName, out value)) message.senderName = (string)value;
		if (eventData.Parameters.TryGetValue((byte)CustomParameterCode.Created, out value)) message.timestamp = Convert.ToInt32(value);
		if (AccountState.UserInfo != null) message.receiverId = AccountState.UserInfo.Id;
		return message;
	}

	public static ChatMessage CreateOutgoing(long contactId, string text)
	{
		return new ChatMessage {
			type = GameMessageType.Personal,
			senderId = AccountState.UserInfo.Id,
			senderName = AccountState.UserInfo.PartyName,
			receiverId = contactId,
			text = text,
			timestamp = Obravel.Common.CustomDate.Now
		};
	}

	public static ChatMessage CreateSystemMessage(string text)
	{
		return new ChatMessage {
			type = GameMessageType.Personal,
			isSystem = true,
			text = text,
			timestamp = Obravel.Common.CustomDate.Now
		};
	}

	// A castle chat line from the "ChatMessage" RPC data.
	public static ChatMessage CreateChat(Hashtable data)
	{
		if (data == null || !data.ContainsKey(KeyText))
		{
			return null;
		}
		return new ChatMessage {
			type = GameMessageType.Chat,
			senderId = data.ContainsKey(KeyId) ? Convert.ToInt64(data[KeyId]) : 0,
			senderName = data.ContainsKey(KeyName) ? (string)data[KeyName] : string.Empty,
			text = (string)data[KeyText],
			timestamp = Obravel.Common.CustomDate.Now
		};
	}

	public static ChatMessage CreateChatSystem(string name, string text)
	{
		return new ChatMessage {
			type = GameMessageType.Chat,
			isSystem = true,
			senderName = name,
			text = text,
			timestamp = Obravel.Common.CustomDate.Now
		};
	}
}
