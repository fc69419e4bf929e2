/*
 * Plays a list of audio clips at set offsets from the moment the component is enabled, using the
 * AudioSource on the same object. Update starts each clip once, when its beginTime has elapsed.
 * One-shot clips play directly. Looped clips hand off to a coroutine that restarts itself after
 * each play. Disabling stops playback, and enabling again resets the clock and replays the
 * schedule.
 */
using System;
using System.Collections;
using Obravel.Common;
using UnityEngine;

[Serializable]
public class ScheduledSound
{
	/// <summary>
	/// Offset from enable time, compared against CustomDate.RealNow - startTime.
	/// </summary>
	public double beginTime;
	public bool looped;
	/// <summary>
	/// Gap between the end of one looped play and the next; only PlayLooped reads it.
	/// </summary>
	public float delayTime;
	public AudioClip audioClip;
	/// <summary>
	/// Only looped plays apply this; it scales volume by a random factor from 0.5 to 1, so volume
	/// 0.8 yields 0.4 to 0.8.
	/// </summary>
	public bool randomizeVolume = false;
	public float volume = 1f;
}

public class ScheduledSounds : MonoBehaviour
{
	public ScheduledSound[] sounds;

	/// <summary>
	/// One flag per entry in sounds, rebuilt in OnEnable, so each entry starts at most once per
	/// enable.
	/// </summary>
	private bool[] soundStarted;
	private double startTime;

	void Update()
	{
		// Mute is copied from the global flag every frame, so toggling it takes effect
		// immediately.
		audio.mute = EffectsManager.muteSound;
        
		for (int i = 0; i < sounds.Length; i++)
		{
			if (!soundStarted[i] && sounds[i].beginTime <= CustomDate.RealNow - startTime)
			{
				if (sounds[i].looped)
				{
					StartCoroutine("PlayLooped", sounds[i]);
				}
				else
				{
					audio.PlayOneShot(sounds[i].audioClip, sounds[i].volume);
				}
				soundStarted[i] = true;
			}
		}
	}
	
	private IEnumerator PlayLooped(ScheduledSound scheduledSound)
	{
		// The loop ends when the AudioSource is disabled, because no further restart is scheduled.
		if(!audio.enabled) yield break;
		
		audio.PlayOneShot(scheduledSound.audioClip, scheduledSound.volume * (scheduledSound.randomizeVolume?UnityEngine.Random.Range(0.5f, 1f):1));
		// Each round waits for the clip length plus delayTime. A 2-second clip with delayTime 1
		// therefore repeats every 3 seconds.
		yield return new WaitForSeconds(scheduledSound.audioClip.length + scheduledSound.delayTime);
		StartCoroutine("PlayLooped", scheduledSound);
	}
    
	void OnDisable()
	{
		audio.Stop();
		// Stopping by name ends every running PlayLooped chain, because all of them were started
		// through the string overload.
		StopCoroutine("PlayLooped");
	}
	
	void OnEnable()
	{
		startTime = CustomDate.RealNow;
		soundStarted = new bool[sounds.Length];
	}
}
