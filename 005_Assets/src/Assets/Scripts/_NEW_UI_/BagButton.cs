/*
 * Toggleable bag button that, when open, shows the current hero's equipped scrolls in a row beside
 * it. The row is padded with empty frames up to four slots. Every open or close rebuilds the items
 * from the hero's inventory, then lays them out and resizes the background to fit.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagButton : MonoBehaviour
{
	public bool IsOpen { get; set; }

	public UISprite background;
	public UISprite buttonSprite;
	public GameObject parent;
	public GameObject bagItemPrefab;

	public UIAtlas atlas;

	private List<GameObject> items;
	/// <summary>
	/// Horizontal spacing between item slots, also used to widen the background per item.
	/// </summary>
	private float itemButtonsDistance = 80;

	void Awake()
	{
		IsOpen = false;
		items = new List<GameObject>(4);
	}

	void Start()
	{
		UpdateButton();
	}

	void OnClick()
	{
		IsOpen = !IsOpen;
		UpdateButton();
	}
	
	/// <summary>
	/// OpenBag and CloseBag toggle only when the state differs, so repeated calls are harmless.
	/// </summary>
	public void OpenBag()
	{
		if (!IsOpen)
		{
			OnClick();
		}
	}
	
	public void CloseBag()
	{
		if (IsOpen)
		{
			OnClick();
		}
	}
	
	public void UpdateButton()
	{
		// Items are destroyed and recreated on every update, so the row always reflects the
		// current inventory.
		LoadObjects();
		buttonSprite.spriteName = IsOpen ? "bag_open" : "bag_closed";
		buttonSprite.MakePixelPerfect();
		// With no current hero there are no items, and the background stays hidden even when open.
		background.gameObject.SetActive(IsOpen && items.Count > 0);
		// Width grows by 80 per item: four items give 110 + 320 = 430.
		background.transform.localScale = new Vector3(110 + items.Count * itemButtonsDistance, 92, 1);
		for(int i = 0; i < items.Count; i++)
		{
			// Items run leftwards from -100: slots 0 to 3 sit at x = -100, -180, -260 and -340.
			items[i].transform.localPosition = new Vector3(-i * itemButtonsDistance -100, -10, 0);
			items[i].SetActive(IsOpen);
		}
	}

	void ClearItems()
	{
		foreach(GameObject go in items)
		{
			go.SetActive(false);
			Destroy(go);
		}
		items.Clear();
	}

	void LoadObjects()
	{
		ClearItems();
		if(AccountState.CurrentHero == null)
		{
			return;
		}
		List<InvGameItem> scrolls = AccountState.CurrentHero.HeroInventory.GetEquipedItems(Common.Types.SlotType.Scroll);
		int i = 0;
		for(; i < scrolls.Count; i++)
		{
			AddItem(scrolls[i].baseItem.iconAtlas, scrolls[i].baseItem.iconName, scrolls[i], false);
		}
		// Continues from the scroll count, adding frames until four slots exist; with four or more
		// scrolls no frames are added.
		for(; i < 4; i++)
		{
			AddItem(atlas, "item_border", null, true);
		}
	}

	void AddItem(UIAtlas atlas, string spriteName, InvGameItem scroll, bool isFrame = false)
	{
		GameObject item = NGUITools.AddChild(parent, bagItemPrefab);
		BagItem bagItem = item.GetComponent<BagItem>();
		bagItem.bagButton = this;
		bagItem.image.atlas = atlas;
		bagItem.image.spriteName = spriteName;
		if(isFrame)
		{
			// Frames are pushed back by one unit on z relative to the item image.
			bagItem.image.transform.localPosition += new Vector3(0, 0, 1);
		}
		bagItem.scroll = scroll;
		items.Add(item);		
		item.SetActive(IsOpen);
	}
}
