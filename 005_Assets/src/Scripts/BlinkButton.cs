/*
 * Drives a pulsing highlight sprite. Blink turns a ping-pong alpha tween on or off, while
 * ForceStop suppresses it without changing Blink, so clearing ForceStop resumes blinking. Changes
 * made before Start are only recorded and take effect once Start creates the tween.
 */
using UnityEngine;

public class BlinkButton : MonoBehaviour 
{
	public UISprite sprite;

	private bool initialized = false;
	private bool isBlinking = false;
	private bool forceStop = false;

	private UITweener tweenHighlight;

	public bool ForceStop
	{
		get
		{
			return forceStop;
		}
		set
		{
			if (forceStop == value)
			{
				return;
			}

			forceStop = value;

			if (isBlinking)
			{
				if (forceStop)
				{
					StopAnimation();
				}
				else
				{
					StartAnimation();
				}
			}
		}
	}

	public bool Blink
	{
		get
		{
			return isBlinking;
		}
		set
		{
			if (isBlinking == value)
			{
				return;
			}

			isBlinking = value;

			if (isBlinking)
			{
				StartAnimation();
			}
			else
			{
				StopAnimation();
			}
		}
	}

	void Start()
	{
		sprite.alpha = 0F;
		// The tween runs alpha from 0 to 1 over 0.5 seconds and bounces back and forth.
		tweenHighlight = TweenAlpha.Begin(sprite.gameObject, 0.5F, 1F);
		tweenHighlight.style = UITweener.Style.PingPong;

		initialized = true;

		if (isBlinking)
		{
			StartAnimation();
		}
		else
		{
			StopAnimation();
		}
	}

	private void StartAnimation()
	{

		if (!initialized || forceStop)
		{
			return;
		}

		sprite.gameObject.SetActive(true);
		tweenHighlight.enabled = true;
		tweenHighlight.Reset();
		tweenHighlight.Play(true);
	}

	private void StopAnimation()
	{
		if (!initialized)
		{
			return;
		}

		// Hides the sprite and resets its alpha so no half-faded highlight stays visible.
		sprite.gameObject.SetActive(false);
		sprite.alpha = 0F;
		tweenHighlight.enabled = false;
	}
}
