using UnityEngine;

/// <summary>
/// On a message NPC (NpcType.Message): when the hero reaches it, it shows its tutorial message.
/// </summary>
public class ShowTutorialMessage : MonoBehaviour
{
    public string titleKey;
    public string textKey;
    public string image;

    public void Show()
    {
        UIManager.ShowTutorial(titleKey, textKey, string.IsNullOrEmpty(image) ? null : image, null);
    }
}
