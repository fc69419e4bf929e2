using UnityEngine;
using Obravel.Logger;

/// <summary>
/// Resizes the UIRoot to fit comfortably on the view given the height and width values. (preexisting resolution UIStabilizer component works upon scenes load only)
/// </summary>
public class UIStabilizer : MonoBehaviour
{
	public UIRoot targetRoot;
	private const float targetedRatio = 2f/3;

	public void Awake()
	{
		float height = Screen.height;
		float width = Screen.width;
		if (height > width)
		{
			float tmp = height;
			height = width;
			width = tmp;
		}
		float oldManualHeight = targetRoot.manualHeight;
		if (height/width > targetedRatio)
		{
			int newManualHeight = Mathf.RoundToInt(targetRoot.manualHeight * height / width / targetedRatio);
			Log.w("Current resolution: "+height/width+" current width: "+width+ " ui height: "+ oldManualHeight+ " targeted: "+ newManualHeight);
			targetRoot.manualHeight = newManualHeight;
		}
	}
}
