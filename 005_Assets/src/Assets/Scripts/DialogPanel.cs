using UnityEngine;

// The speech bubble over a talker (prefab UIManager.DialogPanelPrefab): shows one phrase at a time.
public class DialogPanel : MonoBehaviour
{
	public UILabel phraseLabel;
	[HideInInspector]
	public NPCSignPanel signPanel;

	public string Phrase { get { return phraseLabel != null ? phraseLabel.text : string.Empty; } }

	private UILabel Label
	{
		get
		{
			if (phraseLabel == null)
				phraseLabel = GetComponentInChildren<UILabel>() ?? NGUITools.AddChild(gameObject).AddComponent<UILabel>();
			return phraseLabel;
		}
	}

	public void ShowPhrase(string phrase)
	{
		Label.text = phrase;
		gameObject.SetActive(true);
		if (signPanel != null)
			signPanel.TempHide();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		if (signPanel != null)
			signPanel.DiscardTempHide();
	}
}
