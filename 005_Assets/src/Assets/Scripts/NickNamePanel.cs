/*
 * Gives a name-and-level panel its own hidden dialog bubble, created in Awake unless one was
 * already assigned, and shows or hides phrases through it.
 */
using UnityEngine;

public class NickNamePanel : MonoBehaviour
{
	public GameObject panelObject;
	public UILabel nickNameLabel;
	public UILabel levelLabel;
	[HideInInspector]
	public DialogPanel dialogPanel;

	void Awake()
	{
		if(dialogPanel == null)
		{
			dialogPanel = NGUITools.AddChild(panelObject, UIManager.Instance.DialogPanelPrefab).GetComponent<DialogPanel>();
			dialogPanel.transform.localPosition = new Vector3(20, 340, 0);
			dialogPanel.gameObject.SetActive(false);
		}
	}

	public void ShowMessage(string message)
	{
		dialogPanel.ShowPhrase(message);
	}
	
	public void HideMessage()
	{
		dialogPanel.Hide();
	}
}
