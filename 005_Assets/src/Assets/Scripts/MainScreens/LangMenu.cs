using UnityEngine;

// Root of the popup Popups.LangMenu: the list of languages and a close button.
[RequireComponent(typeof(LanguageList))]
public class LangMenu : MonoBehaviour
{
	void Awake()
	{
		if (GetComponentInChildren<ClosePopup>() == null)
		{
			GameObject close = NGUITools.AddChild(gameObject);
			close.name = "closeButton";
			close.AddComponent<ClosePopup>();
		}
	}
}
