/*
 * Base data for a game message: type, subject, text and a timestamp, with Age measured against
 * CustomDate.Now.
 */
using System;

public class BaseMessage
{
	protected static string[] separators = new string[] { "__@/_\\@__", "_@_" }; 

	private const int message_life_time_days = 7;
	
	public int timestamp = 0;
	public int Age { get { return Obravel.Common.CustomDate.Now - timestamp; } }
	
	protected int messageLifetime = message_life_time_days * 86400;
	/// <summary>
	/// Actual when Age lies from -1 up to 7 * 86400 = 604800, so a timestamp one unit ahead of now
	/// still counts.
	/// </summary>
	public bool Actual{ get{ return Age <= messageLifetime && Age >= -1; }}
	
	public GameMessageType type = GameMessageType.None;
	public bool EventOrNews {get { return type == GameMessageType.Events || type == GameMessageType.News ;}}
	
	public string subject = string.Empty;
	public string text = string.Empty;
	
	public string TimeAgoText()
	{
		return TimeHelper.GetTimeFormatted(timestamp, TimeIntervals.Day, true, null);
	}
	
	public static int TimestampComparer(BaseMessage message1, BaseMessage message2)
	{
		// Compares in reverse, so sorting with it puts the newest message first.
		return message2.timestamp.CompareTo(message1.timestamp);
	}
}
