using UnityEngine;

/// <summary>
/// The speech bubble holder on a hero, a buddy, a boss or an NPC (prefab "DialogBlock"): it carries the
/// DialogPanel in which the owner's phrases and messages show.
/// </summary>
public class DialogBlock : MonoBehaviour
{
    public GameObject panel;

    private DialogPanel _dialogPanel;

    public DialogPanel DialogPanel
    {
        get
        {
            if (_dialogPanel == null)
            {
                _dialogPanel = GetComponentInChildren<DialogPanel>();
            }
            if (_dialogPanel == null)
            {
                GameObject parent = panel != null ? panel : gameObject;
                GameObject prefab = UIManager.Instance != null ? UIManager.Instance.DialogPanelPrefab : null;
                GameObject panelObject = prefab != null ? NGUITools.AddChild(parent, prefab) : null;
                _dialogPanel = panelObject != null ? panelObject.GetComponent<DialogPanel>() : null;
                if (_dialogPanel == null)
                {
                    if (panelObject == null)
                    {
                        panelObject = new GameObject("DialogPanel");
                        panelObject.transform.parent = parent.transform;
                    }
                    _dialogPanel = panelObject.AddComponent<DialogPanel>();
                }
                _dialogPanel.gameObject.SetActive(false);
            }
            return _dialogPanel;
        }
    }

    public void ShowMessage(string message)
    {
        DialogPanel.ShowPhrase(message);
    }

    public void HideMessage()
    {
        DialogPanel.Hide();
    }
}
