/*
 * After the given delay, plays audioClip once at the given volume, or otherClip half the time when
 * one is set. Nothing plays when the AudioSource is disabled, sound is muted, or no audioClip is
 * set.
 */
using UnityEngine;

public class SoundOnStart : MonoBehaviour 
{
	public AudioClip audioClip;
	public AudioClip otherClip;
	public float delay = 0;
	public float volume = 1.0f;

	#region Method class unity3d
		
	private void Start()
	{
		Invoke("PlaySound", delay);
	}
	
	#endregion
	
	#region Method that called automatically

	private void PlaySound()
	{
		if(audio.enabled && !EffectsManager.muteSound && audioClip != null)
		{
			var clip = audioClip;
			// The integer Random.Range excludes its upper bound and returns 0 or 1, giving a 50%
			// chance.
			if(otherClip != null && Random.Range(0, 2) == 0)
			{
				clip = otherClip;
			}
			audio.PlayOneShot(clip, volume);
		}
	}
	
	#endregion	
}
