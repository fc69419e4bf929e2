/*
 * Swaps two sections on click: it hides the current one, then shows the next.
 */
using UnityEngine;

public class ChangeSection : MonoBehaviour 
{
    public GameObject currentSection;
    public GameObject nextSection;

    public void OnClick()
    {
        currentSection.SetActive(false);
        nextSection.SetActive(true);
    }
}
