/*
 * Progress bar that shows progress as the foreground sprite's fill amount.
 */
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	public	UISlicedSprite		background;
	public	UIFilledSprite		foreground;
	
	public void SetProgress(float progress) {
		foreground.fillAmount = progress;
	}
}
