using UnityEngine;

// The audio listener follows the camera; while a full screen shows it is moved up, away from the world's sounds.
public class AudioListenerFollowTarget : MonoBehaviour
{
	private const float UpOffset = 1000f;

	private static bool isUp;

	public static bool IsUp { get { return isUp; } }

	public static void MoveListnerUp(bool up)
	{
		if (isUp == up)
			return;
		isUp = up;
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (listener != null)
			listener.transform.position += new Vector3(0, up ? UpOffset : -UpOffset, 0);
	}
}
