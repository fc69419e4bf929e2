/*
 * Shop screen wrapper: Open checks the tab checkbox whose index is the first parameter, and
 * returning to the screen reloads the current filter.
 */
using System.Collections;

using UnityEngine;

public class ShopScreen : UIScreen {

	public Shop shopContent;
	public UICheckbox[] checkboxes;

	public override void Open( object[] param )
	{

		if( param != null && param.Length > 0 )
		{
			int i = (int)param[0];
			checkboxes[i].isChecked = true;
		}
	}

	public override void ScreenRestored()
	{
	    shopContent.ReloadCurrent();
	}

    private IEnumerator DoFilter(int tabIndex)
    {
        if (checkboxes.Length > 0)
        {
            // Waits for the end of the frame and a fixed update before checking the tab.
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();
            checkboxes[tabIndex].isChecked = true;
        }
    }
}
