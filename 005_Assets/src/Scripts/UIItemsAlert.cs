using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Types;

// The reward alert (AlertManager.itemsView): a header, a message, the items received and up to two buttons.
public class UIItemsAlert : MonoBehaviour
{
	public UILabel header;
	public UILabel text;
	public UILabel itemDescription;
	public UILabel itemsLabel;
	public DelegateButton okButton;
	public DelegateButton cancelButton;
	public GameObject sellHint;

	private readonly List<InvGameItem> items = new List<InvGameItem>();

	public IList<InvGameItem> Items { get { return items.AsReadOnly(); } }

	void Awake()
	{
		okButton = EnsureButton(okButton, "okButton");
		cancelButton = EnsureButton(cancelButton, "cancelButton");
		cancelButton.gameObject.SetActive(false);
	}

	private DelegateButton EnsureButton(DelegateButton button, string buttonName)
	{
		if (button != null)
			return button;
		GameObject go = NGUITools.AddChild(gameObject);
		go.name = buttonName;
		NGUITools.AddChild(go).AddComponent<UILabel>();
		go.AddComponent<OnClickSound>();
		return go.AddComponent<DelegateButton>();
	}

	public void AddItems(IEnumerable<InvGameItem> newItems)
	{
		if (newItems != null)
			items.AddRange(newItems);
		if (itemsLabel != null)
		{
			List<string> names = new List<string>();
			foreach (InvGameItem item in items)   // funds, experience and reputation by the game's own names (ItemUISetter, as PackageItem)
				names.Add(item.baseItemID < 0 ? item.Count + " " + Language.Get("Screens:Promotions.Details." + ItemUISetter.GetLangKey((BaseItemType)item.baseItemID)) : item.name);
			itemsLabel.text = string.Join("\n", names.ToArray());
		}
	}

	public void CanSold(bool canSold)
	{
		if (sellHint != null)
			sellHint.SetActive(canSold);
	}

	public void SetSound(OnClickSound.SoundType soundType)
	{
		foreach (DelegateButton button in new[] { okButton, cancelButton })
		{
			OnClickSound sound = button.GetComponent<OnClickSound>();
			if (sound != null)
				sound.sound = soundType;
		}
	}

	public void SetButtonNames(string[] names)
	{
		if (names == null)
			return;
		DelegateButton[] buttons = { okButton, cancelButton };
		for (int i = 0; i < buttons.Length && i < names.Length; i++)
		{
			buttons[i].gameObject.SetActive(true);
			UILabel caption = buttons[i].GetComponentInChildren<UILabel>();
			if (caption != null)
				caption.text = names[i];
		}
	}

	public void SetButtonDelegates(DelegateButton.ButtonAction[] actions)
	{
		okButton.action = actions != null && actions.Length > 0 ? actions[0] : null;
		cancelButton.action = actions != null && actions.Length > 1 ? actions[1] : null;
		if (actions != null && actions.Length > 1)
			cancelButton.gameObject.SetActive(true);
	}

	public void DropDelegates()
	{
		okButton.action = null;
		cancelButton.action = null;
	}
}
