/*
 * Drives the floating sign above an NPC. It shows the NPC's name and speciality in the current
 * language and switches between the new-quest and quest-completed sprites. The panel's position
 * tweens are enabled only while a sign is visible. Awake caches the tweens and hides the sign.
 * Start sizes and places the panel from the parent NPC and subscribes to language changes, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using Common.Helpers;
using Common.Types;
using Common;

public class NPCSignPanel : MonoBehaviour
{
	public GameObject panel;
	public GameObject newQuestSprite;
	public GameObject questCompletedSprite;
	public UILabel nameLabel;
	public UILabel specialityLabel;

	[HideInInspector]
	private DialogPanel	_dialogPanel;

	private NpcType npcType;
	private TweenPosition[] tweenPositions;

	public NpcType Type {
		get { return npcType; }
		set {
			npcType = value;
			UpdateLabels();
		}
	}

	public DialogPanel DialogPanel {
		get {
			if (_dialogPanel == null) {
				// The dialog is created lazily on first access as a child of the panel, starts
				// hidden and is linked back to this sign.
				_dialogPanel = NGUITools.AddChild(panel, UIManager.Instance.DialogPanelPrefab).GetComponent<DialogPanel>();
				_dialogPanel.gameObject.SetActive(false);
				_dialogPanel.signPanel = this;
			}

			return _dialogPanel;
		}
	}

	void Awake()
	{
		// Passing true includes inactive children, so tweens under hidden objects are toggled too.
		tweenPositions = panel.GetComponentsInChildren<TweenPosition>(true);
		HideSign();
	}

	void Start()
	{
		CorrectScale();
		transform.position = transform.parent.GetComponent<NPC>().dialogPanelPosition.position;
		Language.onLanguageChange += OnLanguageChange;
	}
	
    private void OnDestroy()
    {
        Language.onLanguageChange -= OnLanguageChange;
    }
	
	private void UpdateLabels()
	{
		if(npcType == NpcType.None)
		{
			nameLabel.text = string.Empty;
			specialityLabel.text = string.Empty;
		} 
		else 
		{
			nameLabel.text = npcType.Name();
			specialityLabel.text = npcType.Speciality();
		}
	}

	private void OnLanguageChange()
	{
		if(Type == NpcType.None)
		{
			return;
		}

		UpdateLabels();
	}

	public void ShowNewQuestSign()
	{
		newQuestSprite.SetActive(true);
		questCompletedSprite.SetActive(false);
		TweenActive(true);
	}

	public void ShowQuestCompletedSign()
	{
		newQuestSprite.SetActive(false);
		questCompletedSprite.SetActive(true);
		TweenActive(true);
	}

	public void HideSign()
	{
		newQuestSprite.SetActive(false);
		questCompletedSprite.SetActive(false);
		TweenActive(false);
	}

	public void TempHide()
	{
		panel.GetComponent<UIPanel>().alpha = 0; 
		TweenActive(false);
	}

	public void DiscardTempHide()
	{
		panel.GetComponent<UIPanel>().alpha = 1;
		TweenActive(true);
	}

	public void CorrectScale()
	{
		float parentYScale = transform.parent.transform.localScale.y;
		float paneliScale = panel.transform.localScale.y;
		// Dividing by the parent's Y scale cancels it: a panel scale of 2 under a parent scaled 4
		// becomes 0.5, so the sign keeps its size. All three axes use the Y ratio.
		panel.transform.localScale = new Vector3(paneliScale / parentYScale, paneliScale / parentYScale, paneliScale / parentYScale);
        transform.localPosition    = new Vector3(0, 1.1f / parentYScale, 0);
	}

	private void TweenActive(bool activate)
	{
		foreach (TweenPosition tween in tweenPositions)
		{
			tween.enabled = activate;
		}
	}
}
