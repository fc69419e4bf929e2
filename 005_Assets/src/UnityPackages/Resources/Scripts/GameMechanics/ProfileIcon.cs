/*
 * In Awake this component creates a profile icon from a prefab, places it 1.3 units above the
 * object, and parents it to the object. The icon starts hidden, and ShowProfileIcon and
 * HideProfileIcon toggle its active state.
 */
using UnityEngine;

public class ProfileIcon : MonoBehaviour {
    public GameObject profileIconPrefab; 
    private GameObject profileIconPanel;

    private void Awake() {
        profileIconPanel =
            (GameObject) Instantiate(profileIconPrefab, transform.position + new Vector3(0.0f, 1.3f, 0.0f),
                Quaternion.identity);
        profileIconPanel.transform.parent = gameObject.transform;
        HideProfileIcon();
    }

    public void ShowProfileIcon() {
        profileIconPanel.SetActive(true);
    }

    public void HideProfileIcon() {
        profileIconPanel.SetActive(false);
    }
}
