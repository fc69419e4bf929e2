/*
 * Plays a sound effect through the shared EffectsManager when OnClick runs, picking the sound by
 * enum. If a second sound is set, clicks alternate between the two sounds. Otherwise the same
 * sound plays every time. The manager reference is fetched again after each level load.
 */
using UnityEngine;

public class OnClickSound : MonoBehaviour
{
	public enum SoundType
	{
		None,
		
		Click,
		Tap,
		Blocked,

		OpenMenu,
		PauseIn,
		PauseOut,

		Crystal,
		WeaponIn,
		WeaponOut,
		Coins,
		/// <summary>
		/// Gold is an alias with the same value as Coins, so both play CoinsSFX in OnClick.
		/// </summary>
		Gold = Coins
	}

	public SoundType sound = SoundType.Click;
	/// <summary>
	/// None turns alternation off; any other value makes OnClick alternate between sound and this
	/// one.
	/// </summary>
	public SoundType secondSound = SoundType.None;
	
	/// <summary>
	/// Alternation flag; it starts false, so the first click plays secondSound.
	/// </summary>
	private bool open;
	private EffectsManager effectsManager;

	void Start()
	{
		effectsManager = EffectsManager.instance;
	}
    
	void OnLevelWasLoaded(int level)
	{
		effectsManager = EffectsManager.instance;
	}

	private void OnClick()
	{
        SoundType s;
        
        // Alternation example: sound = OpenMenu and secondSound = PauseOut. The first click plays
        // PauseOut and sets open to true, and the second plays OpenMenu. The flag flips before the
        // manager null check, so clicks made while the manager is missing still advance the
        // toggle.
        if(secondSound != SoundType.None)
        {
            s = open ? sound : secondSound;
            open = !open;
        }
        else
        {
            s = sound;   
        }

        if(effectsManager == null) return;
		
		switch (s)
		{
			case SoundType.Click:
                effectsManager.PlaySFX("ClickSFX");
				break;
			case SoundType.Tap:
                effectsManager.PlaySFX("TabClick");
				break;
            case SoundType.Blocked:
                effectsManager.PlaySFX("BlockedSFX");
                break;
            case SoundType.OpenMenu:
                effectsManager.PlaySFX("OpenMenuSFX");
                break;
            case SoundType.PauseIn:
                effectsManager.PlaySFX("PauseMenuInSFX");
                break;
            case SoundType.PauseOut:
                effectsManager.PlaySFX("PauseMenuOutSFX");
                break;
            case SoundType.Crystal:
                effectsManager.PlaySFX("CrystalSFX");
                break;
            case SoundType.WeaponIn:
                effectsManager.PlaySFX("WeaponInSFX");
                break;
            case SoundType.WeaponOut:
                effectsManager.PlaySFX("WeaponOutSFX");
                break;
            case SoundType.Coins:
                effectsManager.PlaySFX("CoinsSFX");
                break;
			// Reached by None, which happens when sound itself is None and no second sound is set;
			// it falls back to the click sound.
			default:
                effectsManager.PlaySFX("ClickSFX");
				break;
		}
	}
}
