using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The chat of the online castle (the "Block - Chat Root" block of MainUI): the players of the room talk
// through the "ChatMessage" RPC of their NetworkHero; the room's joins and leaves come as system lines.
// The lines are kept by MessageService (GameMessageType.Chat).
public class ChatUI : MonoBehaviour
{
	public const int VisibleLines = 30;

	public UILabel textLabel;
	public UIInput input;
	public GameObject chatWindow;

	private static ChatUI instance;

	public static ChatUI Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject root = UIManager.TheMainUI != null ? UIManager.TheMainUI.LoadChatRoot() : null;
				if (root == null)
				{
					root = new GameObject("Block - Chat Root");
				}
				instance = root.GetComponentInChildren<ChatUI>() ?? root.AddComponent<ChatUI>();
			}
			return instance;
		}
	}

	public static bool IsVisible()
	{
		return instance != null && instance.chatWindow != null && instance.chatWindow.activeInHierarchy;
	}

	public static bool CloseChat()
	{
		if (!IsVisible())
		{
			return false;
		}
		instance.chatWindow.SetActive(false);
		return true;
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void OnEnable()
	{
		Refresh();
	}

	public void OpenChat()
	{
		if (chatWindow != null)
		{
			chatWindow.SetActive(true);
		}
		Refresh();
	}

	// A line from another player (or this one: the RPC goes to all).
	public void NewMessage(Hashtable data)
	{
		ChatMessage message = ChatMessage.CreateChat(data);
		if (message == null)
		{
			return;
		}
		MessageService.Instance.AddMessage(message);
		Refresh();
	}

	public void SystemMessage(string name, string text)
	{
		MessageService.Instance.AddMessage(ChatMessage.CreateChatSystem(name, text));
		Refresh();
	}

	// The input's submit (NGUI UIInput sends OnSubmit to its receiver).
	public void OnSubmit(string text)
	{
		if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim()))
		{
			return;
		}
		Hashtable data = new Hashtable();
		data[ChatMessage.KeyId] = AccountState.UserInfo.Id;
		data[ChatMessage.KeyName] = AccountState.UserInfo.PartyName;
		data[ChatMessage.KeyText] = text.Trim();

		NetworkHero hero = NetworkHero.Get;
		if (hero != null && hero.photonView != null)
		{
			hero.photonView.RPC("ChatMessage", PhotonTargets.All, data);
		}
		else
		{
			NewMessage(data);
		}
		if (input != null)
		{
			input.text = string.Empty;
		}
	}

	public void OnSendClick()
	{
		OnSubmit(input != null ? input.text : null);
	}

	private void Refresh()
	{
		List<ChatMessage> lines = MessageService.Instance.GetLastMessages(VisibleLines);
		StringBuilder sb = new StringBuilder();
		foreach (ChatMessage line in lines)
		{
			sb.AppendLine(line.FormattedText);
		}
		if (textLabel != null)
		{
			textLabel.text = sb.ToString();
		}
		if (lines.Count > 0)
		{
			Obravel.Logger.Log.i("[Chat] {0}", lines[lines.Count - 1].FormattedText);
		}
	}
}
