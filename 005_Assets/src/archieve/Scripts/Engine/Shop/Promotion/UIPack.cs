/*
 * Holds display data for one promotion pack. When no title or description is given, each falls
 * back to a localized "Gift.<textId>" key in "Screens".
 */
using System.Collections.Generic;

using Common;

public class UIPack
{
	private string title, description;
	
	public List<InvGameItem> gameItems = new List<InvGameItem>();
	public bool isNew, isGift; 
	public float price;
	public int endTime;
	private int textId;
	
	public UIPack (long id, List<InvGameItem> itemsId, bool isNew, bool isGift, float price, int endTime, int textId, string title = null, string description = null)
	{
		this.id = (long)id;
		this.title = title;
		this.description = description;
		// Replaces the default empty list with the argument as given, even if that is null.
		this.gameItems = itemsId;
		
		this.isNew = isNew;
		this.isGift = isGift;
		this.price = price;
		this.endTime = endTime;
		
		this.textId = textId;
	}

    public long id;
	
	/// <summary>
	/// Only null triggers the fallback; an empty title is returned unchanged. For example, textId 7
	/// looks up "Gift.7.Title".
	/// </summary>
	public string Title { get { return title ?? Language.Get("Gift." + textId + ".Title", "Screens");} }
	public string Description {get { return description ?? Language.Get("Gift." + textId + ".Description", "Screens");}}
}
