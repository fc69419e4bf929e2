using UnityEngine;

// Root of the popup Popups.PauseMenu (opened with time paused): a resume button that closes it and the language button.
public class PauseMenu : MonoBehaviour
{
	void Awake()
	{
		if (GetComponentInChildren<ClosePopup>() == null)
		{
			GameObject resume = NGUITools.AddChild(gameObject);
			resume.name = "resumeButton";
			resume.AddComponent<ClosePopup>();
		}
		if (GetComponentInChildren<LanguageButton>() == null)
		{
			GameObject language = NGUITools.AddChild(gameObject);
			language.name = "languageButton";
			NGUITools.AddChild(language).AddComponent<UILabel>();
			language.AddComponent<LanguageButton>();
		}
	}
}
