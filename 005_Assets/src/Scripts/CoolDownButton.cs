/*
 * Base for ability buttons with a timed lockout. A click while the hero is alive starts
 * ShowCooldown, which disables the button, and ResumeCooldown counts down on a label before
 * calling UpdateInfo. Subclasses override Clicked, UpdateInfo and SetEnable.
 */
using System.Collections;
using UnityEngine;

public class CoolDownButton : MonoBehaviour
{
	public UIFilledSprite filledSprite;
	public UISlicedSprite background;

	public PlayAllTweens ringsScript;

	public UILabel countdownLabel;

	public float cooldownTime = 5;

	protected bool _cooldown = false;

	[HideInInspector]
	public bool buttonEnable = true;

	float finishTime = 0;
	protected OnClickSound onClickSound = null;

	protected virtual void Start()
	{
		onClickSound = GetComponent<OnClickSound>();
	}

	public virtual void Set(string spritePrefix, float aCooldownTime)
	{
		filledSprite.spriteName = spritePrefix;
		background.spriteName = spritePrefix;
		cooldownTime = aCooldownTime;
	}

	protected virtual void OnEnable()
	{
		// Unity stops coroutines when the object is disabled, so a running cooldown restarts its
		// countdown here; finishTime is absolute, so time spent disabled still counts.
		if (_cooldown)
		{
			StartCoroutine("ResumeCooldown");
		}

		UpdateInfo();
	}

	protected IEnumerator ResumeCooldown()
	{
		while (Time.time < finishTime)
		{
			// Whole seconds left, rounded up; for example, 4.2 seconds shows as 5.
			countdownLabel.text = Mathf.CeilToInt(finishTime - Time.time).ToString();
			yield return new WaitForSeconds(0.1F);
		}

		countdownLabel.gameObject.SetActive(false);
		_cooldown = false;

		UpdateInfo();
	}

	protected IEnumerator ShowCooldown()
	{
		// This must run before _cooldown is set, because SetEnable ignores changes during a
		// cooldown.
		SetEnable(false);

		_cooldown = true;
		countdownLabel.gameObject.SetActive(true);
		finishTime = Time.time + cooldownTime;
		yield return StartCoroutine("ResumeCooldown");
	}

	public virtual void UpdateInfo()
	{
	}

	public virtual void SetEnable(bool isEnable)
	{
		if (onClickSound != null)
		{
			onClickSound.sound = isEnable ? OnClickSound.SoundType.Click : OnClickSound.SoundType.Blocked;
		}
		if (_cooldown)
		{
			return;
		}

		gameObject.GetComponent<UIButton>().enabled = isEnable;
		buttonEnable = isEnable;
		filledSprite.fillAmount = isEnable ? 0 : 1;
	}

	public void ShowRings()
	{
		ringsScript.Play();
	}

	public void OnClick()
	{
		if (Hero.Unit != null && !Hero.Unit.IsDead)
		{
			Clicked();
		}
	}

	protected virtual void Clicked()
	{
		StartCoroutine("ShowCooldown");
	}

	public void ResetCoolDown()
	{
		// Makes the countdown loop end at its next check.
		finishTime = Time.time;
	}
}
