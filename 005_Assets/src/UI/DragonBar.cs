/*
 * Dragon health slider plus a time label that blinks through its TweenColor. Stopping the blink
 * restores the tween's start color.
 */
using UnityEngine;

public class DragonBlock : MonoBehaviour 
{
	public UISlider		healthBar;
	public UILabel 		timeLabel;
	
	private TweenColor 	tweenColor;

	private void Awake()
	{
		tweenColor = timeLabel.GetComponent<TweenColor>();
	}

	public void BlinkEffect(bool active)
	{
		if (tweenColor != null)
		{
			tweenColor.enabled	=	active;
			if (!active)
			{
				timeLabel.color = tweenColor.from;
			}
		}
	}
}
