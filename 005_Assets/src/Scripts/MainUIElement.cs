/*
 * Keeps a static list of live main-UI elements so that setting HomeTutorialShows refreshes all of
 * them. An inactive element has its BoxCollider disabled and any child BlinkButton force-stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIElement : MonoBehaviour
{
	public MainUIElementType type;

	private static bool homeTutorialShows = false;
	public static bool HomeTutorialShows
	{
		get
		{
			return homeTutorialShows;
		}
		set
		{
			homeTutorialShows = value;
			UpdateAllElements();
		}
	}

	private static List<MainUIElement> elements = new List<MainUIElement>();
	// Use this for initialization
	void Start ()
	{
		UpdateElement();
	}

	void Awake()
	{
		// Added in Awake and removed in OnDestroy, so the list holds only existing elements.
		elements.Add(this);
	}

	void OnDestroy()
	{
		elements.Remove(this);
	}

	public static void UpdateAllElements()
	{
		foreach (MainUIElement element in elements)
		{
			element.UpdateElement();
		}
	}

	public void UpdateElement()
	{
		bool isActive = IsActive();
		Collider collider = GetComponent<BoxCollider>();

		if (collider != null)
		{
			collider.enabled = isActive;
		}

		BlinkButton blinkButton = GetComponentInChildren<BlinkButton>();

		if (blinkButton != null)
		{
			blinkButton.ForceStop = !isActive;
		}
	}

	public bool IsActive()
	{
		bool active = !homeTutorialShows;

		// Resource buttons are also inactive on MapScene.
		if (type == MainUIElementType.ResourceButton)
		{
			active = active && !Application.loadedLevelName.Equals("MapScene");
		}

		return active;
	}
}
