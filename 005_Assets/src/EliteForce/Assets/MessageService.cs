/*
 * Singleton hub for the player's messages: server news and game events, in-memory chat, and
 * per-contact personal messages kept in files. Instance builds the service on first access,
 * schedules the first events refresh and loads every saved contact's file. LoadNewsAndEvents or
 * UpdateNews send a GameEventListOp request whose reply, NewsAndEventsLoaded, rebuilds the news
 * and event lists, bumps unread counters and raises newsAndEventsDelegate. Incoming Photon events
 * reach ReceiveMessage, which routes them through AddMessage into memory and, for non-chat types,
 * onto disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using MessageEvents;
using ExitGames.Client.Photon;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using Obravel.Operations.CustomOperations;
using Obravel.Common;
using System.Linq;
using Common;

public delegate void NewsAndEventsChanged();

public class MessageService
{
	private const string KeyContacts = "ContactsID";
	private const string KeyEventMessage = "EventMessageID";

	private const int update_events_time_min = 120;
	private const int update_events_time_max = 1800;

	private bool newsAndEventsLoaded = false;
	private List<long> _contacts = null;
    
	private static MessageService instance;
	private static int eventsUpdateTime = 0;

	public NewsAndEventsChanged newsAndEventsDelegate;
	
	// list of beans added from server
	private List<BaseMessage> newsList = new List<BaseMessage>();

	private List<BaseMessage> eventsMessages = new List<BaseMessage>();
	private List<ChatMessage> messagesList = new List<ChatMessage>();
	private List<BaseMessage> futureMessages = new List<BaseMessage>(); // not created beans

	private List<GameEventResponseData> eventsList = new List<GameEventResponseData>();

	private List<long> _listLoadedMessage = null;
	
	/// <summary>
	/// 3 * 86400 = 259200, the span after WelcomeNewCreateTime during which the welcome news stays
	/// listed once it has been shown.
	/// </summary>
	private static int welcomeMessageLifeTime = 3 * 86400;
	
	#region Personal message management
	/// <summary>
	/// Keyed by contact id; each list holds that contact's messages in the order they were read
	/// from file or added.
	/// </summary>
	private Dictionary<long, List<ChatMessage>> personalMessages = new Dictionary<long, List<ChatMessage>>();
	
	public List<long> Contacts
	{
		get
		{
			// Read lazily from preferences once; later additions go into this cached list and are
			// saved explicitly.
			if (_contacts == null) {
				_contacts = StorePrefArrayLong.Get(KeyContacts);
			}
			return _contacts;
		}
	}
	
	//=================IO===============	
	private static string UserFolder { get { return Application.persistentDataPath + "/User_" + AccountState.UserInfo.Id + "__"; } }
	private static string PersonalMessagesFileNamePrefix { get { return UserFolder + "PersonalMessagesWith_"; } }
	/// <summary>
	/// Each contact gets one file under persistentDataPath, named from the current user id and the
	/// contact id.
	/// </summary>
	private static string PersonalFileName(long contactId)
	{
		return PersonalMessagesFileNamePrefix + contactId;
	}
	
	#endregion
	
	/// <summary>
	/// True when the id is absent from the ids saved after the previous events load, meaning the
	/// event is new on this device.
	/// </summary>
	private bool IsEventMessage(long id)
	{
		if(_listLoadedMessage == null)
		{
			_listLoadedMessage = StorePrefArrayLong.Get(KeyEventMessage);
		}
		return !_listLoadedMessage.Contains(id);
	}
	
	/// <summary>
	/// Replaces the stored id list with the ids in the current eventsList, which IsEventMessage
	/// compares against on the next load.
	/// </summary>
	private void SaveEventMessage()
	{
		if(eventsList != null)
		{
			List<long> savedEventsID = new List<long>(eventsList.Count);
			foreach(GameEventResponseData ersd in eventsList)
			{
				savedEventsID.Add(ersd.Id);
			}
			StorePrefArrayLong.Save(KeyEventMessage, savedEventsID);
		}
	}
	
	public static MessageService Instance
	{
		get {
			if (instance == null) {
				eventsUpdateTime = CustomDate.Now + update_events_time_min;
				instance = new MessageService();
				
				instance.LoadContactsAndMessages();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The getter has side effects: it appends a new welcome item while the welcome was never shown
	/// or is younger than welcomeMessageLifeTime, and the first time it stamps the creation time.
	/// Example: stamped at T and later marked shown, the item stays listed until T + 259200.
	/// </summary>
	public List<BaseMessage> News 
	{
		get 
		{
			List<BaseMessage> allNews = new List<BaseMessage>();
			allNews.AddRange(newsList);
			if(!AccountState.Progress.WelcomeNewShowed ||
					CustomDate.Now - AccountState.Progress.WelcomeNewCreateTime < welcomeMessageLifeTime)
			{
				allNews.Add(NewsMessage.CreateDefault(
						Language.Get("Social:Messages.WelcomeMessage.Text"),
						Language.Get("Social:Messages.WelcomeMessage.Title")));
				if(AccountState.Progress.WelcomeNewCreateTime == 0)
				{
					AccountState.Progress.WelcomeNewCreateTime = CustomDate.Now;
				}
			}
			
			return allNews;
		}
	}
    
	public List<BaseMessage> EventsMessages
	{
		get {
			// Returns a copy, so callers can sort or filter it without touching the stored list.
			List<BaseMessage> matches = new List<BaseMessage>(eventsMessages);
            
			return matches;
		}
	}
    
	public List<GameEventResponseData> Events
	{
		get {
			return eventsList;
		}
	}
    
	public bool IsEventsLoaded
	{
		get {
			return newsAndEventsLoaded;
		}
	}
    
	public void UpdateNews()
	{
		Operations.GameEventListOp.SendRequest(NewsAndEventsLoaded, new GameEventListRequest(true, true, (byte)Language.CurrentLanguage()), OnGameEventListFail);
	}
    
	/// <summary>
	/// Leaves eventsUpdateTime unchanged, so once the refresh time has passed the next
	/// LoadNewsAndEvents call sends again.
	/// </summary>
	private void OnGameEventListFail(short returnCode)
	{
		AlertManager.HideAlert();
		Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to load news and events.");
	}
	
	/// <summary>
	/// Returns true when the cached data is current and no request was sent. A request goes out
	/// when nothing has loaded and immediately is set, or once the refresh time has passed; a
	/// loading alert is then shown and false returned, with results arriving later in
	/// NewsAndEventsLoaded.
	/// </summary>
	public bool LoadNewsAndEvents(bool immediately = false)
	{
		if ((!newsAndEventsLoaded && immediately) || CustomDate.Now >= eventsUpdateTime)
		{
			Obravel.Logger.Log.i("Loading news and events, time diffrence: " + (eventsUpdateTime - CustomDate.Now));
			
			Operations.GameEventListOp.SendRequest(NewsAndEventsLoaded, new GameEventListRequest(true, true, (byte)Language.CurrentLanguage()), OnGameEventListFail);
			
			AlertManager.ShowLoadingAlert(null, 30);
			
			return false;
		}

		return true;
	}

	private void NewsAndEventsLoaded(GameEventListResponse response)
	{
		AlertManager.HideAlert();
		
		// news
		if(response.News != null)
		{
			RefreshNews(response.News);
		}
		
		// events
		if(response.GameEvents != null)
		{
			List<GameEventResponseData> emptyEventList = GameEventResponseData.DeserializeMany(response.GameEvents);

            
			// An empty events reply keeps the previous lists and refresh time.
			if(emptyEventList.Count > 0)
			{
				// Dropping the cache makes IsEventMessage reread the ids saved by the previous
				// load before SaveEventMessage overwrites them below.
				_listLoadedMessage = null;
				eventsUpdateTime = CustomDate.Now + update_events_time_max;
				eventsList.Clear();
				eventsMessages.Clear();
				futureMessages.Clear();
                
				Dictionary<byte, GameEventResponseData> ersDictionary = new Dictionary<byte, GameEventResponseData>();
                
				// parse event messages
				foreach(GameEventResponseData ev in emptyEventList)
				{                                        
					if(!ersDictionary.ContainsKey((byte)ev.GameEventType) || ev.Finished > ersDictionary[(byte)ev.GameEventType].Finished)
					{
						ersDictionary[(byte)ev.GameEventType] = ev;
					}
                    
					eventsList.Add(ev);
                    
					// Each event yields two EventMessage objects, built with true and false; those
					// stamped at or before now are listed, and later ones go to futureMessages.
					EventMessage msg = new EventMessage(ev, true);
                                        
					if(msg.timestamp <= CustomDate.Now)
					{eventsMessages.Add(msg);}
					else futureMessages.Add(msg);
                    
					msg = new EventMessage(ev, false);
					if(msg.timestamp <= CustomDate.Now)
					{eventsMessages.Add(msg);}
					else futureMessages.Add(msg);
                    
					// A new event raises the unread counter for the type of the second message
					// built.
					if(IsEventMessage(ev.Id))
					{
						NotifyAboutMessage(msg.type);
					}
				}
				SaveEventMessage();
			}
			
			
			// Marked loaded whenever GameEvents is present, even if empty, and only then is the
			// delegate raised; a reply carrying news alone does neither.
			newsAndEventsLoaded = true;

			if (newsAndEventsDelegate != null)
			{
				newsAndEventsDelegate();
			}
		}
	}
    
	private void RefreshNews(IList<string> receivedNews)
	{
		// An empty news list leaves the previous news and NewsUpdateDate untouched.
		if (receivedNews.Count < 1)
		{
			return;
		}
        
        
		// сохраняем список новостей с сервера
		newsList.Clear();
		
		foreach (string s in receivedNews)
		{
			NewsMessage nm = new NewsMessage(s);
			newsList.Add(nm);
			// Each item newer than the last refresh counts once as unread before the refresh time
			// moves to now.
			if(nm.timestamp > AccountState.NewsUpdateDate)
				NotifyAboutMessage(GameMessageType.News);
		}
		AccountState.NewsUpdateDate = CustomDate.Now;
	}

	/// <summary>
	/// The file holds pairs of lines: parameters, then base64 UTF-8 text. A dangling last line, a
	/// pair that fails to parse, or a message that is no longer Actual sets needSave; the file is
	/// then rewritten with the survivors, or deleted when none remain.
	/// </summary>
	void LoadMessageProfile(long contactId)
	{
		if (!File.Exists(PersonalFileName(contactId))) return;

		List<ChatMessage> messages = new List<ChatMessage>();
		bool needSave = false;
		try
		{
			using (StreamReader read = new StreamReader(PersonalFileName(contactId)))
			{
				string readLine;
				while ((readLine = read.ReadLine()) != null)
				{
					string text;
					if ((text = read.ReadLine()) == null)
					{
						needSave = true;
						break;
					}
					try
					{
						ChatMessage mes = ChatMessage.CreatePersonal(readLine, text);
						if (mes == null || !mes.Actual)
						{
							needSave = true;
						}
						else
						{
							messages.Add(mes);			
						}
					}
					catch(Exception e)
					{
						Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Problem with parsing personal message at file: {0}.", PersonalFileName(contactId));
						Obravel.Logger.Log.e(e);
						needSave = true;
					}

				}
			
				if(!needSave)
					personalMessages[contactId] = messages;
			}
		}
		catch(Exception e) 
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to read messages and contact from files.");
			Debug.LogException(e);
		}

		if (needSave)
		{
			if (messages.Count == 0)
			{
				try
				{
					File.SetAttributes(PersonalFileName(contactId), FileAttributes.Normal);
		    		File.Delete(PersonalFileName(contactId));
				}
				catch (Exception e) 
				{
					Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to delete messages and contact from files.");
					Debug.LogException(e);
				}
			}
			else
			{
				personalMessages[contactId] = messages;
				RewriteMessages(contactId);
			}
		}
	}

	void LoadContactsAndMessages()
	{
		instance._contacts = null;
		foreach (long id in this.Contacts)
		{
			LoadMessageProfile(id);
		}
	}

	void SaveMessage(long contactId, ChatMessage message)
	{
		try
		{
			// The first message exchanged with a contact registers it in the saved contacts, so
			// its file is loaded on the next start.
			if (!Contacts.Contains(contactId))
			{
				Contacts.Add(contactId);
				StorePrefArrayLong.Save(KeyContacts, Contacts);
			}

			// Appends in the same two-line format LoadMessageProfile reads; StreamWriter in append
			// mode creates the file if it is missing.
			using (StreamWriter str = OpenFileForWriting(PersonalFileName(contactId)))
			{
				str.WriteLine(message.ParametersString);
				str.WriteLine(Convert.ToBase64String(Encoding.UTF8.GetBytes(message.text)));
			}
		}
		catch (Exception e)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to read messages and contact from files.");
			Obravel.Logger.Log.e(e);
		}
	}

	/// <summary>
	/// Overwrites the existing file with the contact's in-memory list; with no entry for the
	/// contact the file ends up empty, and a missing file is only logged.
	/// </summary>
	private void RewriteMessages(long contactId)
	{
		string fileName = PersonalFileName(contactId);
		if (!File.Exists(fileName))
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "File {0} for contact id {1} is not found.", fileName, contactId);
			return;
		}

		try
		{
			using (StreamWriter writer = OpenFileForWriting(fileName, false))
			{
				List<ChatMessage> contactMessages;
				if (personalMessages.TryGetValue(contactId, out contactMessages))
				foreach(ChatMessage mes in contactMessages)
				{
					writer.WriteLine(mes.ParametersString);
					writer.WriteLine(Convert.ToBase64String(Encoding.UTF8.GetBytes(mes.text)));
				}
			}
		}
		catch (Exception e)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to messages for contact to file: {0}.", fileName);
			Debug.LogException(e);
		}
	}

	static StreamReader OpenFileForReading(string fileName)
	{
		if (!File.Exists(fileName))
		{
			File.Create(fileName).Dispose();
		}
		return new StreamReader(fileName);
	}

	static StreamWriter OpenFileForWriting(string fileName, bool append = true)
	{
		return new StreamWriter(fileName, append);
	}

	/// <summary>
	/// Handles Photon events; anything other than a chat SendMessage event, or one that yields no
	/// ChatMessage, is ignored.
	/// </summary>
	public static void ReceiveMessage(EventData eventData)
	{
		if (eventData == null || eventData.Code != (byte)MessageEvents.ChatMessageEvent.SendMessage)
		{
			return;
		}

		ChatMessage cmsg = ChatMessage.CreateIncomingWithEventData(eventData);
		if (cmsg == null)
		{
			return;
		}

		// Stored only if the service already exists, so a message arriving before that is not kept
		// here, though the UI below still receives it.
		if (MessageService.instance != null)
		{
			MessageService.Instance.AddMessage(cmsg);
			// Non-chat messages bump the unread counter unless the UI is already showing that
			// message type.
			if(cmsg.type != GameMessageType.Chat && PersonalMessagesUI.openedType != cmsg.type)
			{
				NotifyAboutMessage(cmsg.type);
			}
		}

		PersonalMessagesUI.OnPersonalMessageReceived(cmsg);
	}

	private static void NotifyAboutMessage(GameMessageType type)
	{
		AccountState.LocalSettings.IncNewMessages(type);
		MessageButton.needUpdate = true;
	}

	public void AddMessage(ChatMessage message, long contactId = -1)
	{
		if(message.timestamp == 0) message.timestamp = CustomDate.Now;
		if (message.type == GameMessageType.Chat)
		{
			messagesList.Add(message);
		}
		else
		{
			if (contactId == -1) contactId = message.ContactId;
			if(!personalMessages.ContainsKey(contactId))
			{
				personalMessages[contactId] = new List<ChatMessage>();
			}
			personalMessages[contactId].Add(message);
			SaveMessage(contactId, message);
		}
	}

	public List<ChatMessage> GetContactMessages(long contactId)
	{
		// An unknown contact starts with a localized system message that lives only in memory and
		// is never written to the file.
		if (!personalMessages.ContainsKey(contactId))
		{
			personalMessages[contactId] = new List<ChatMessage>();
			personalMessages[contactId].Add(ChatMessage.CreateSystemMessage(Language.Get("Social:Personal.DefaultMessage")));
		}
		return personalMessages[contactId];
	}

	#region Personal messages
	public List<BaseMessage> GetLastMessages(GameMessageType type)
	{
		switch(type)
		{
			case GameMessageType.Personal:
				return GetLastPersonalMessages();
			case GameMessageType.Events:
				return EventsMessages;
			case GameMessageType.News:
				return News;
		}
		return null;
	}
	/// <summary>
	/// Gives one entry per saved contact: scanning from the end, the newest message not flagged
	/// IsLocalSystemMessage; contacts with none add nothing.
	/// </summary>
	public List<BaseMessage> GetLastPersonalMessages()
	{
		List<BaseMessage> result = new List<BaseMessage>();
		foreach (long contactId in Contacts)
		{
			if(!personalMessages.ContainsKey(contactId))
			{
				personalMessages[contactId] = new List<ChatMessage>();
			}
			for(int i = personalMessages[contactId].Count - 1; i >= 0; --i)
				if(!personalMessages[contactId][i].IsLocalSystemMessage)
				{
					result.Add(personalMessages[contactId][i]);
					break;
				}
		}
		return result;
	}
	#endregion

	/// <summary>
	/// Returns the newest chat messages in arrival order; a count below 1 or above the list size
	/// means all. Example: 10 stored and count 3 give indices 7, 8 and 9.
	/// </summary>
	public List<ChatMessage> GetLastMessages(int count)
	{
		int size = messagesList.Count;
		if (count < 1)
		{
			count = size;
		}
		if (count > size)
		{
			count = size;
		}
        
		List<ChatMessage> lastMessages = new List<ChatMessage>();
        
		for(int i = size-count; i<size; i++)
		{
			lastMessages.Add(messagesList[i]);
		}
        
		return lastMessages;
	}
}
