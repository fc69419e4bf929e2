/*
 * Cycles the game language on each click and shows the current one on the label.
 */
using UnityEngine;
using Common;

public class LanguageButton : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		UpdateState();
	}
	
	void OnClick()
	{
		string[] languages = Language.GetLanguages();
		string current = Language.CurrentLanguage().ToString();
			
		// Picks the language after the current one and wraps to index 0; an unlisted current
		// language also gives 0.
		int next = 0;
		for (int i = 0; i < languages.Length; i++)
		{
			if (languages[i].Equals(current))
			{
				next = i + 1;
				if (next >= languages.Length)
				{
					next = 0;
				}
				break;
			}
		}

		Language.SwitchLanguage(languages[next]);

		UpdateState();
	}
	
	void UpdateState()
	{
		GetComponentInChildren<UILabel>().text = "Language: " + Language.CurrentLanguage();
	}
}
