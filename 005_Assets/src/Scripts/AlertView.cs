using UnityEngine;

// The text alert (AlertManager.alertView): a header, a message and one or two buttons that run their actions.
public class AlertView : MonoBehaviour
{
	public UILabel header;
	public UILabel text;
	public DelegateButton confirmButton;
	public DelegateButton rejectButton;

	void Awake()
	{
		confirmButton = EnsureButton(confirmButton, "confirmButton");
		rejectButton = EnsureButton(rejectButton, "rejectButton");
		if (GetComponentInChildren<CloseAlert>() == null)
			gameObject.AddComponent<CloseAlert>();
		foreach (CloseAlert close in GetComponentsInChildren<CloseAlert>(true))
			if (close.alert == null)
				close.alert = this;
	}

	// A prefab without its buttons gets them (each a DelegateButton with a caption).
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

	// names[i] is the caption and actions[i] the action of button i (0 confirms, 1 rejects); a missing action just closes.
	public void AddButtons(string[] names, DelegateButton.ButtonAction[] actions, OnClickSound.SoundType soundType)
	{
		int count = Mathf.Max(1, Mathf.Min(2, names == null ? 1 : names.Length));
		DelegateButton[] buttons = { confirmButton, rejectButton };
		for (int i = 0; i < buttons.Length; i++)
		{
			bool used = i < count;
			buttons[i].gameObject.SetActive(used);
			if (!used)
			{
				buttons[i].action = null;
				continue;
			}
			buttons[i].action = actions != null && i < actions.Length ? actions[i] : null;
			UILabel caption = buttons[i].GetComponentInChildren<UILabel>();
			if (caption != null && names != null && i < names.Length)
				caption.text = names[i];
			OnClickSound sound = buttons[i].GetComponent<OnClickSound>();
			if (sound != null)
				sound.sound = soundType;
		}
	}

	public void DropDelegates()
	{
		confirmButton.action = null;
		rejectButton.action = null;
	}
}
