using UnityEngine;

// The platform the game runs on, for the UI's scale.
public static class Platforms
{
	public enum Platform { Phone, Tablet, Desktop }

	public static Platform platform
	{
		get
		{
			if (Application.isEditor)
				return Platform.Desktop;
			float inches = Screen.dpi > 0 ? Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi : 0;
			return inches >= 7f ? Platform.Tablet : Platform.Phone;
		}
	}
}

// Scales a UI object per platform (set on the prefab).
public class PlatformSpecifics : MonoBehaviour
{
	public Vector3 phoneScale = Vector3.one;
	public Vector3 tabletScale = Vector3.one;
	public Vector3 desktopScale = Vector3.one;

	public void ApplyLocalScale(Platforms.Platform platform)
	{
		switch (platform)
		{
			case Platforms.Platform.Tablet:
				transform.localScale = tabletScale;
				break;
			case Platforms.Platform.Desktop:
				transform.localScale = desktopScale;
				break;
			default:
				transform.localScale = phoneScale;
				break;
		}
	}
}
