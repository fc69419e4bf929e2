/*
 * Base class for the UI screens. Init swaps the title for its localized text when a language key
 * exists and stops the hero. Subclasses override the empty Open and lifecycle hooks.
 */
using UnityEngine;
using Common;

public class UIScreen : MonoBehaviour
{
    public string title;
   
    public NPC.ScreenNames screenType { get; set; }

    public void Init()
    {
        if (!string.IsNullOrEmpty(title) && Language.Has(title))
        {
           title = Language.Get(title);
        }

        Hero.StopMovement();
    }

    public virtual void CloseScreen()
    {
        Destroy(gameObject);
    }

    public virtual void Open(object[] param)
    {

    }

    public virtual void ScreenWillAppear()
    {

    }

    public virtual void ScreenWillDisappear()
    {

    }

    public virtual void ScreenRestored()
    {

    }
}
