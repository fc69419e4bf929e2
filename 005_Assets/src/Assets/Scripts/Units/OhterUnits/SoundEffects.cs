/*
 * Plays named sound effects for a unit through its own AudioSource, or through its parent's when
 * it has none. Names are matched against the effects list. Sounds can be triggered by the unit's
 * animation events, subscribed in Start, or by autoPlayEffects on start. They can also be
 * triggered by direct calls or dialog actions. Playback is skipped when there is no enabled
 * AudioSource or when sound is globally muted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Этот класс повешен на юнитов, чтобы им проигрывались звуки базовых атак и любых других событий анимации.
/// </summary>
public class SoundEffects : MonoBehaviour
{
	private const float MINIMAL_DISTANCE_TO_PLAY_EFFECT = 20f;

	// names of the unit sound effects that code plays by id
	public enum SoundEffectID { Special2SFX, ScreamDamageSFX }

	[Serializable]
	public class SoundEffect
	{
		/// <summary>
		/// Several entries may share one eventName; PlaySFX plays each matching entry
		/// independently.
		/// </summary>
		public string eventName;
		/// <summary>
		/// Compared with a random value from 0 to 0.99, so 1 always plays, 0 never plays, and 0.5
		/// plays about half the time.
		/// </summary>
		public float chance = 1;
		public float volumeScale = 1;
		public List<AudioClip> clips = new List<AudioClip>();
	}
    
	[Serializable]
	public class SoundEffectDelayed
	{
		public string eventName;
		public float delay;
	}

	public List<SoundEffect> effects = new List<SoundEffect>();
	public List<SoundEffectDelayed> autoPlayEffects = new List<SoundEffectDelayed>();

	private AudioSource Audio
	{
		get
		{
			if (audio != null)
			{
				return audio;
			}
			
			if (transform.parent != null)
			{
				return transform.parent.audio;
			}
			
			return null;
		}
	}

	void Start()
	{
		BaseUnitAnimationRunner runner = GetComponent<BaseUnitAnimationRunner>();
		if (runner != null)
		{
			runner.onAnimationEvent += OnSoundEvent;
		}
		
		foreach (var e in autoPlayEffects)
		{
			PlaySFX(e.eventName, e.delay);
		}
	}
	
	/// <summary>
	/// Mute is set only on enable, unlike the per-frame check in ScheduledSounds. CanPlayEffect
	/// still reads the global flag on each play.
	/// </summary>
	void OnEnable()
	{
		if (Audio != null)
		{
			Audio.mute = EffectsManager.muteSound;
		}
	}
	
	/// <summary>
	/// The null check runs when the dialog action fires, so a unit destroyed in the meantime is
	/// skipped.
	/// </summary>
	public static DialogAction PlaySoundAction(string soundName, SoundEffects se)
	{
		return new DialogAction(delegate
		{
			if (se != null)
			{
				se.PlaySFX(soundName);
			}
		});
	}
	
	public void StopSound()
	{
		if (Audio != null)
		{
			Audio.Stop();
		}
	}
	
	/// <summary>
	/// Проигрывается ивенты из ходьбы и атак юнитов.
	/// </summary>
	public void OnSoundEvent(string eventName)
	{
		PlaySFX(eventName);
	}

	/// <summary>
	/// Returns the length of the first clip of the first matching entry, or 0 when nothing matches.
	/// </summary>
	public float SFXLength(string sfxName)
	{
		foreach (var e in effects)
		{
			if (sfxName.Equals(e.eventName) && e.clips.Count > 0)
			{
				return e.clips[0].length;
			}
		}
		return 0;
	}

	/// <summary>
	/// Проигрыает ивент по строчке
	/// </summary>
	public void PlaySFX(string sfxName)
	{
		foreach (var e in effects)
		{
			if (sfxName.Equals(e.eventName) && e.clips.Count > 0)
			{
				if (UnityEngine.Random.Range(0f, 0.99f) < e.chance && CanPlayEffect())
				{
					// The clip is picked at random; the integer Range excludes its upper bound, so
					// every index in the list can be chosen.
					Audio.PlayOneShot(e.clips[UnityEngine.Random.Range(0, e.clips.Count)], e.volumeScale);
				}
			}
		}
	}

	/// <summary>
	/// Name and delay are packed into a Hashtable because a coroutine started by name takes a
	/// single argument.
	/// </summary>
	public void PlaySFX(string sfxName, float delay)
	{
		Hashtable param = new Hashtable();
		param["sfxName"] = sfxName;
		param["delay"] = delay;
		StartCoroutine("PlaySFXWithDelay", param);
	}
	
	private IEnumerator PlaySFXWithDelay(Hashtable param)
	{
		yield return new WaitForSeconds((float)param["delay"]);
		PlaySFX((string)param["sfxName"]);
		yield break;
	}

	private bool CanPlayEffect()
	{
		bool can = Audio != null && Audio.enabled && !EffectsManager.muteSound;
		return can;
	}
}
