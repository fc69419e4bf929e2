using System.Collections.Generic;
using UnityEngine;

// The game's sound player: one persistent object that plays named sound effects and the music.
// No sound exists here, so it plays nothing but keeps what plays (the looped effects, the music volume).
public class EffectsManager : MonoBehaviour
{
	public static EffectsManager instance;
	public static bool muteSound;

	private const string MuteKey = "MuteSound";

	public AudioSource musicSource;

	private readonly List<string> loopedSFX = new List<string>();
	private string lastSFX;
	private float musicFadeTime;
	private float musicFadeLeft;
	private float musicStartVolume = 1f;

	public string LastSFX { get { return lastSFX; } }
	public IList<string> LoopedSFX { get { return loopedSFX.AsReadOnly(); } }

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		muteSound = PlayerPrefs.GetInt(MuteKey, 0) == 1;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public static void SetMute(bool mute)
	{
		muteSound = mute;
		PlayerPrefs.SetInt(MuteKey, mute ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void PlaySFX(string sfxName)
	{
		if (muteSound || string.IsNullOrEmpty(sfxName))
			return;
		lastSFX = sfxName;
	}

	public void PlayLoopedSFX(string sfxName)
	{
		if (muteSound || string.IsNullOrEmpty(sfxName))
			return;
		if (!loopedSFX.Contains(sfxName))
			loopedSFX.Add(sfxName);
	}

	public void PauseLoopedSFX(string sfxName)
	{
		loopedSFX.Remove(sfxName);
	}

	public void FadeOutMusic(float time)
	{
		if (musicSource == null)
			return;
		musicStartVolume = musicSource.volume;
		musicFadeTime = Mathf.Max(time, 0.0001f);
		musicFadeLeft = musicFadeTime;
	}

	public void StopSound()
	{
		loopedSFX.Clear();
		lastSFX = null;
	}

	void Update()
	{
		if (musicFadeLeft <= 0 || musicSource == null)
			return;
		musicFadeLeft -= Time.unscaledDeltaTime;
		musicSource.volume = musicStartVolume * Mathf.Clamp01(musicFadeLeft / musicFadeTime);
		if (musicFadeLeft <= 0)
			musicSource.Stop();
	}
}
