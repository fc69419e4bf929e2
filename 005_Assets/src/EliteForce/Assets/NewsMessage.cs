/*
 * News item made either as the local welcome entry or by parsing a server string into id, subject,
 * text and timestamp.
 */
using System;

public class NewsMessage : BaseMessage
{
	/// <summary>
	/// Marker id that IsDefault checks to tell the welcome entry from server news.
	/// </summary>
	private static long defaultID = -1000;
	public long id;
	public bool IsDefault{get{return id == defaultID;}}
    
	public static NewsMessage CreateDefault(string txt, string subj)
	{
		return new NewsMessage() {
			id = defaultID,
			type = GameMessageType.News,
			text = txt,
			subject = subj,
			timestamp = Obravel.Common.CustomDate.Now
		};
	}
    
	public NewsMessage()
	{}
    
	public NewsMessage(string s)
	{
		type = GameMessageType.News;
		
		// Either separator splits the string and empty pieces are dropped; with fewer than four
		// pieces an error is logged and id, subject, text and timestamp keep their defaults.
		string[] list = s.Split(BaseMessage.separators, StringSplitOptions.RemoveEmptyEntries);
		if(list.Length < 4)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "NewsMessage create with string \"{0}\" error: wrong params number", s);
			return;
		}
		
		id = Common.Types.StringHelper.GetLong(list[0]);
		subject = list[1];
		text = list[2];
		timestamp = Common.Types.StringHelper.GetInt(list[3]);
	}
}
