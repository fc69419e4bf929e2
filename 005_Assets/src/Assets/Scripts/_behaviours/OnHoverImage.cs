/*
 * Shows hoverImage while this object is pressed and hides it on release.
 */
using UnityEngine;


public class OnHoverImage : MonoBehaviour
{

    public GameObject hoverImage;

    private void OnPress(bool pressed)
    {
        hoverImage.SetActive(pressed); 
    }

}
