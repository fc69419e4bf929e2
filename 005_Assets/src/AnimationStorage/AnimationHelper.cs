using System.Collections;
using UnityEngine;

// Small helpers of the screens and effects.
public static class AnimationHelper
{
	// Destroys every child of the parent.
	public static void ClearChildren(Transform parent)
	{
		if (parent == null)
			return;
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			Transform child = parent.GetChild(i);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	// Seconds as a timer text: "m:ss", or "h:mm:ss" from an hour on.
	public static string ConvertTime(int seconds)
	{
		if (seconds < 0)
			seconds = 0;
		int hours = seconds / 3600;
		int minutes = (seconds / 60) % 60;
		int secs = seconds % 60;
		if (hours > 0)
			return string.Format("{0}:{1:D2}:{2:D2}", hours, minutes, secs);
		return string.Format("{0}:{1:D2}", minutes, secs);
	}

	public static string ConvertTime(float seconds)
	{
		return ConvertTime(Mathf.CeilToInt(seconds));
	}

	// The bonus crystal comes once a day: it is available when none was placed since the day began.
	public static bool CrystalAvailable()
	{
		return AccountState.LocalSettings.DiamondTime < Obravel.Common.CustomDate.BeginOfDay;
	}

	// The value spread at random by up to pct of itself either way.
	public static float RandomByPercent(float value, float pct)
	{
		return value * (1f + Random.Range(-pct, pct));
	}

	// Waits for real seconds, whatever the time scale (for paused screens).
	public static IEnumerator WaitRealTime(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}
}
